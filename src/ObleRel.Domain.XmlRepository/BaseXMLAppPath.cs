/*
 * Places the document under paths.AppFullPath and loads it through IPaths whenever the base class
 * sees a newer write time.
 */
using ObleRel.Shared;
using System.IO;
using System.Xml.Linq;


namespace ObleRel.Domain.XmlRepository
{
    public class BaseXMLAppPath : BaseXML
    {
        public BaseXMLAppPath(IPaths paths, string documentName, string elementName) : base(paths, elementName)
        {
            fullPath = Path.Combine(paths.AppFullPath, documentName);
            LoadDocument = Load;
        }
        protected XDocument Load()
        {
            return paths.LoadXDocument(fullPath);
        }
    }
}
