/*
 * Resolves and creates the application's data folders and reads, writes, checks, renames and
 * deletes the XML and config files stored in them. Everything sits under one app folder inside the
 * user's ApplicationData, with one subfolder per company named by the current company ID. Company
 * paths are rebuilt from that ID on every read, so setting CompanyID moves all later company-level
 * calls to another subfolder. Reading AppFullPath or CompanyPath creates the folder if it is
 * missing, but members that use the fullAppPath field directly do not.
 */
using System;
using ObleRel.Shared.Properties;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using ObleRel.Shared.Infrastructure;

namespace ObleRel.Shared
{
    /*
    * main class for file paths
    */
    public class Paths : IPaths
    {
        #region Fields
        /// <summary>
        /// Backing field for Instance; stays null until Instance is first read.
        /// </summary>
        static Paths instance;
        private string fullAppPath;
        /// <summary>
        /// Holds only the last value CompanyPath built; each read recomputes it, so this never acts
        /// as a cache.
        /// </summary>
        private string companyPath;
        /// <summary>
        /// Free-form text set by SetUserData and returned by GetUserData; null until set.
        /// </summary>
        private string userData;
        /// <summary>
        /// Company subfolder name used until CompanyID is assigned, so a fresh instance works in
        /// the "1" subfolder.
        /// </summary>
        private string companyID = "1";
        #endregion Fields

        #region Properties
        /// <summary>
        /// Makes one Paths on first read and returns that same object afterwards; because the
        /// constructor is public, other instances with their own CompanyID can still exist.
        /// </summary>
        public static Paths Instance 
        { 
            get 
            {
                if (instance == null)
                { instance = new Paths(); }
                return instance;
            }
        }
        #region Fullpath
        /// <summary>
        /// Creates the app folder on first use, so any member that reads this property can write
        /// into it straight away.
        /// </summary>
        public string AppFullPath
        {
            get
            {
                if (!Directory.Exists(fullAppPath))
                { Directory.CreateDirectory(fullAppPath); }
                return fullAppPath;
            }
        }
        #endregion Fullpath
        #region Paths
        /// <summary>
        /// Comes from settings alone and has no link to AppFullPath or the company folders.
        /// </summary>
        public string AppPath
        {
            get { return Settings.Default.AppPath; }
        }
        public string AppDataFolder
        {
            get { return Settings.Default.AppDataFolder; }
        }
        /// <summary>
        /// Reads AppFullPath first, which creates the app folder, then creates the company
        /// subfolder, so one read ensures both exist.
        /// </summary>
        public string CompanyPath
        {
            get
            {
                companyPath = Path.Combine(AppFullPath, companyID);
                if (!Directory.Exists(companyPath))
                {                    Directory.CreateDirectory(companyPath);                }
                return companyPath;
            }
        }
        public string CompanyID
        { 
            get { return companyID; } 
            set { companyID = value; } 
        }
        #endregion Paths
        #region Settings
        public string ConfigurationSettingsPath
        {
            // CompanyPath is already rooted, so Path.Combine drops AppFullPath and the result is
            // CompanyPath plus the file name, e.g. %APPDATA%\ObleRel\1\settings.cfg. The same
            // holds for the other per-company paths below.
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.SettingsFileName); }
        }
        public string DocumentSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.DocumentSettingsName); }
        }
        public string InvoiceSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.InvoiceSettingsName); }
        }
        public string QuotationSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.QuotationSettingsName); }
        }
        public string ProformaSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.ProformaSettingsName); }
        }
        public string CreditInvoiceSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.CreditInvoiceSettingsName); }
        }
        public string PurchaseInvoiceSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.PurchaseInvoiceSettingsName); }
        }
        public string ReceiptSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.ReceiptSettingsName); }
        }
        public string ReportSettingsPath
        {
            get { return Path.Combine(AppFullPath, CompanyPath, Settings.Default.ReportsSettingsFileName); }
        }
        /// <summary>
        /// Not per company: global and column settings live directly in the app folder and are
        /// shared by every company ID.
        /// </summary>
        public string GlobalSettingsPath
        {
            get { return Path.Combine(AppFullPath, Settings.Default.GlobalSettingsFileName); }
        }
        public string ColumnsSettingsPath
        {
            get { return Path.Combine(AppFullPath, Settings.Default.ColumnSettingsFileName); }
        }
        #endregion Settings
        #region Trial
        public string TrialFakeClassPath
        {
            get { return Path.Combine(AppFullPath, TrialFakeClassName); }
        }
        public string TrialFakeClassName
        {
            get { return "caber.cfg"; }
        }
        #endregion Trial
        #region FileNames
        /// <summary>
        /// Only builds the path; nothing here creates or checks a Logo entry.
        /// </summary>
        public string FullLogoPath
        {
            get { return Path.Combine(CompanyPath, "Logo"); }
        }
        #endregion FileNames
        public string GetUserData
        {
            get { return userData; }
        }
        #endregion Properties

        #region Construtors
        public Paths()
        {
            // Only computes the path, without creating it; the folder appears when AppFullPath or
            // CompanyPath is first read.
            fullAppPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Settings.Default.AppDataFolder);
        }
        #endregion Construtors

        #region Methods
        #region SaveXDocument
        public void SaveDocumentAppPath(XDocument xDocument, string fileName)
        {
            // Uses the field rather than AppFullPath, so the app folder must already exist before
            // this save.
            xDocument.Save(Path.Combine(fullAppPath, fileName));
        }
        public void SaveDocumentCompanyPath(XDocument xDocument, string fileName)
        {
            xDocument.Save(Path.Combine(CompanyPath, fileName));
        }
        #endregion SaveXDocument
        public void SetUserData(string userData)
        {
            this.userData = userData;
        }
        #region LoadXDocument
        public XDocument LoadXDocumentCompanyPath(string fileName)
        {
            // The argument is already a rooted path, so the Combine inside FileExistInCompanyPath
            // returns it unchanged. Returns null instead of throwing when the file is absent.
            if (this.FileExistInCompanyPath(Path.Combine(CompanyPath, fileName)))
            {
                return LoadXDocument(Path.Combine(CompanyPath, fileName));
            }
            return null;
        }
        public XDocument LoadXDocumentAppPatch(string fileName)
        {
            // No existence check here, and LoadXDocument catches only XmlException, so a missing
            // file surfaces as the file-system exception from XDocument.Load.
            return LoadXDocument(Path.Combine(fullAppPath, fileName));
        }
        public XDocument LoadXDocument(string fullPath)
        {
            try
            {
                return XDocument.Load(fullPath);
            }
            catch (XmlException ex)
            {
                // Malformed XML is logged, then rethrown as a plain Exception carrying this
                // message; the original exception is not attached as an inner exception.
                string message = "Error during loading xml file: " + fullPath + ". Exception: " + ex.Message;
                SaveExceptions.SaveToLog(message);
                throw new Exception(message);
            }
        }
        #endregion LoadXDocument

        #region FileExist
        public bool FileExistPath(string fullPath)
        {
            return File.Exists(fullPath);
        }
        public bool FileExistInCompanyPath(string fileName)
        {
            return File.Exists(Path.Combine(CompanyPath, fileName));
        }
        public bool FileExistInAppPath(string fileName)
        {
            return File.Exists(Path.Combine(fullAppPath, fileName));
        }
        #endregion FileExist
        #region RemoveCompany
        public void RemoveCompany(string id)
        {
            // Deletes the company subfolder and all its contents. CompanyID is not reset, so if id
            // is the current company, the next CompanyPath read recreates an empty folder.
            if (Directory.Exists(Path.Combine(fullAppPath, id)))
            {
                Directory.Delete(Path.Combine(fullAppPath, id), true);
            }
        }
        #endregion RemoveCompany
        #region SaveXmlDocument
        public XmlDocument LoadXmlDocument(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Keeps whitespace nodes so a later SaveDocument writes the file back with its
            // original formatting.
            doc.PreserveWhitespace = true;
            doc.Load(Path.Combine(fullAppPath, fileName));
            return doc;
        }
        public void SaveDocument(XmlDocument xDocument, string fileName)
        {
            xDocument.Save(Path.Combine(fullAppPath, fileName));
        }
        public void SaveXDocument(XDocument xDocument, string fileName)
        {
            // Saves to fileName exactly as passed; a relative name resolves against the process
            // working directory, not the app folder.
            xDocument.Save(fileName);
        }
        #endregion SaveXmlDocument

        public string DocumentMessagePath(string fileName)
        {
            return Path.Combine(CompanyPath, fileName);
        }

        public void DeleteCompanyFolder(string folderName)
        {
            // Same deletion as RemoveCompany, except that reading AppFullPath first creates the
            // app folder if it is absent.
            if (Directory.Exists(Path.Combine(AppFullPath, folderName)))
            {
                Directory.Delete(Path.Combine(AppFullPath, folderName), true);
            }
        }
        public void DeleteConfigFile(string configFileName)
        {
            // File.Delete does nothing when the file does not exist, so this is safe to call for a
            // config file that was never written.
            File.Delete(Path.Combine(AppFullPath, configFileName));
        }
        public void RenameFile(string oldName, string newName)
        {
            FileInfo fi = new FileInfo(Path.Combine(CompanyPath, oldName));
            // Both names are resolved inside the current company folder; MoveTo fails if a file
            // named newName is already there.
            fi.MoveTo(Path.Combine(CompanyPath, newName));
        }
        public DateTime LastWriteTime(string fullPath)
        {
            // The path is used as given, with no existence check and no company or app folder
            // prefix.
            FileInfo fi = new FileInfo(fullPath);
            return fi.LastWriteTime;
        }
        #endregion Methods
    }
}
