/*
 * Keeps the users document encrypted on disk. Loading reads the file named in settings through
 * IPaths, decrypts that DOM copy and converts it to an XDocument for the base cache.
 */
using System.Xml.Linq;
using System.IO;
using ObleRel.Shared;
using ObleRel.Shared.Helper;

namespace ObleRel.Domain.XmlRepository
{
    public class BaseXMLUsersPath : BaseXML
    {
        private readonly ICryptograpy cryptography;
        public BaseXMLUsersPath(IPaths paths, ICryptograpy cryptography, string documentName, string elementName) : base(paths, elementName)
        {
            fullPath = Path.Combine(paths.AppFullPath, documentName);
            LoadDocument = LoadXmlDocument;
            this.cryptography = cryptography;
        }
        protected XDocument LoadXmlDocument()
        {
            var xmlDocument = paths.LoadXmlDocument(Properties.Settings.Default.UsersFileName);
            cryptography.Decrypt(xmlDocument);
            return xmlDocument.ToXDocument();
        }
        /// <summary>
        /// Saves by converting to an XmlDocument, encrypting it with "Users" and writing it through
        /// SaveDocumentAppPath. Recording the write time keeps the next DocumentXML read from
        /// reloading.
        /// </summary>
        protected void SaveChanges(XDocument document)
        {
            var xmlDocument = document.ToXmlDocument();
            cryptography.Encrypt(xmlDocument, "Users");
            var newDocument = xmlDocument.ToXDocument();
            paths.SaveDocumentAppPath(newDocument, Properties.Settings.Default.UsersFileName);
            lastWriteTime = paths.LastWriteTime(fullPath);
        }

    }
}
