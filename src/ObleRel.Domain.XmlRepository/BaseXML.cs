/*
 * Caches one XML document in memory and reloads it through the LoadDocument delegate whenever
 * IPaths reports a file write time newer than the last one recorded. Subclasses must set fullPath
 * and LoadDocument in their constructors before DocumentXML is read. Edits to DocumentXML stay in
 * memory until SaveDocument writes them. Saving records the new write time, so the cache is not
 * reloaded because of its own write.
 */
using ObleRel.Shared;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;


namespace ObleRel.Domain.XmlRepository
{
    public abstract class BaseXML
    {
        protected IPaths paths;
        protected string elementName;
        protected string fullPath;
        protected Func<XDocument> LoadDocument;

        private XDocument documentXML;
        public XDocument DocumentXML
        {
            get
            {
                // A reload replaces the cached document, so any unsaved edits are dropped if the
                // file changed on disk.
                if (IsDocumentChanged())
                {
                    documentXML = LoadDocument?.Invoke();
                }
                return documentXML;
            }
        }
        /// <summary>
        /// Returns the ID of the last element in document order plus one, not the highest ID plus
        /// one: IDs 2, 9, 4 give 5, and no elements give 1.
        /// </summary>
        protected int GetLastId
        {
            get
            {
                var lastElementValue = DocumentXML.Root
                    .Elements(elementName)
                    .Select(s => s.Element("ID").Value)
                    .LastOrDefault();

                if (lastElementValue != null)
                    return int.Parse(lastElementValue) + 1;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Starting at MinValue makes the first DocumentXML read load the file.
        /// </summary>
        protected DateTime lastWriteTime = DateTime.MinValue;

        public BaseXML(IPaths paths, string elementName)
        {
            this.paths = paths;
            this.elementName = elementName;
        }
        protected bool FileExists()
        {
            return File.Exists(fullPath);
        }
        /// <summary>
        /// Stores the newer time as a side effect, so a second call with no write in between
        /// returns false.
        /// </summary>
        protected bool IsDocumentChanged()
        {
            var time = paths.LastWriteTime(fullPath);
            if (time > lastWriteTime)
            {
                lastWriteTime = time;
                return true;
            }
            else return false;
        }
        private void SaveXDocument(XDocument document)
        {
            paths.SaveXDocument(document, fullPath);
            lastWriteTime = paths.LastWriteTime(fullPath);
        }
        protected void SaveDocument()
        {
            SaveXDocument(DocumentXML);
        }
        protected void UpdateElement(XElement element, string name, object value)
        {
            if (element.Descendants(name).Any())
            {
                // A null value is stored as an empty string, because SetElementValue with null
                // would remove the child element.
                element.SetElementValue(name, value == null ? string.Empty : value);
            }
            else
            {
                element.Add(new XElement(name, value == null ? string.Empty : value));
            }
        }
        protected void CreateXDocument(string name, string comment, params XElement[] elements)
        {
            documentXML = new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    new XComment(comment),
                    new XElement(name)
                );
            foreach (var element in elements)
            {
                documentXML.Root.Add(element);
            }
            SaveXDocument(documentXML);
        }
    }
}
