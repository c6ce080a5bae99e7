/*
 * Declares the application's file locations, a per-company location selected through the settable
 * CompanyID, and helpers that load, save, test, rename and delete XML documents and files. Some
 * members take a bare fileName, resolved against the app or company folder their names point to,
 * while LoadXDocument, FileExistPath and LastWriteTime take a full path.
 */
using System;
using System.Xml;
using System.Xml.Linq;
namespace ObleRel.Shared
{
    public interface IPaths
    {
        string AppPath { get; }
        string AppFullPath { get; }
        string AppDataFolder { get; }
        string CompanyPath { get; }
        string CompanyID { get; set; }
        string ConfigurationSettingsPath { get; }
        string DocumentSettingsPath { get; }
        string InvoiceSettingsPath { get; }
        string QuotationSettingsPath { get; }
        string ProformaSettingsPath { get; }
        string CreditInvoiceSettingsPath { get; }        
        /// <summary>
        /// GlobalConfig.SaveSettings writes its gzip-compressed XmlSerializer output to this path
        /// through Paths.Instance, so the file must be decompressed before it can be parsed as XML.
        /// </summary>
        string GlobalSettingsPath { get; }        
        string TrialFakeClassName { get; }
        string GetUserData { get; }
        string TrialFakeClassPath { get; }
        string FullLogoPath { get; }

        void SetUserData(string userData);
        void SaveDocumentAppPath(XDocument xDocument, string fileName);
        void SaveDocumentCompanyPath(XDocument xDocument, string fileName);
        XDocument LoadXDocumentCompanyPath(string fileName);
        /// <summary>
        /// Spelled Patch as declared, so implementers and callers must use this exact name.
        /// </summary>
        XDocument LoadXDocumentAppPatch(string fileName);
        XDocument LoadXDocument(string fullPath);
        bool FileExistPath(string fullPath);
        bool FileExistInCompanyPath(string fileName);
        bool FileExistInAppPath(string fileName);
        void RemoveCompany(string id);
        XmlDocument LoadXmlDocument(string fileName);
        void SaveDocument(XmlDocument xDocument, string fileName);
        void SaveXDocument(XDocument xDocument, string fileName);
        string DocumentMessagePath(string fileName);
        void DeleteCompanyFolder(string folderName);
        void DeleteConfigFile(string configFileName);
        void RenameFile(string oldName, string newName);
        DateTime LastWriteTime(string fullPath);
    }
}
