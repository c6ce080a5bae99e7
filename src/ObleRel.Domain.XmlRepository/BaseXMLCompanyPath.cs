/*
 * Places the document under paths.CompanyPath and loads it through IPaths whenever the base class
 * sees a newer write time.
 */
using ObleRel.Shared;
using System.IO;
using System.Xml.Linq;

namespace ObleRel.Domain.XmlRepository
{
    public class BaseXMLCompanyPath : BaseXML
    {
        public BaseXMLCompanyPath(IPaths paths, string documentName, string elementName) : base(paths, elementName)
        {
            fullPath = Path.Combine(paths.CompanyPath, documentName);
            LoadDocument = Load;
        }
        protected XDocument Load()
        {
            return paths.LoadXDocument(fullPath);
        }
    }
}
