using System.Xml.Linq;
using System.Linq;
using ObleRel.Shared;
using ObleRel.Domain.Properties;
using ObleRel.Data.Model;
using ObleRel.Data;
using System.Collections.Generic;
using System.Globalization;

namespace ObleRel.Domain.XmlRepository
{
    /// <summary>
    /// Keeps tax rates as "TaxRate" elements in a company XML file, maps them to TaxRateModel, and
    /// seeds a new file with one zero rate.
    /// </summary>
    public class XmlTaxRateRepository : BaseXMLCompanyPath, IRepository<TaxRateModel>
    {
        /// <summary>
        /// IsActive defaults to true when the element is absent, so records written without it
        /// count as active. Rate is parsed with the invariant culture.
        /// </summary>
        public IEnumerable<TaxRateModel> Collection => from t in DocumentXML.Root.Elements("TaxRate")
                                                       select new TaxRateModel
                                                       {
                                                           Id = int.Parse(t.Element("ID").Value),
                                                           Name = t.Element("Name").Value,
                                                           Rate = decimal.Parse(t.Element("Rate").Value, CultureInfo.InvariantCulture),
                                                           IsActive = !t.Descendants("IsActive").Any() || bool.Parse(t.Element("IsActive").Value)
                                                       };
        public XmlTaxRateRepository(IPaths paths)
            : base(paths, Settings.Default.TaxRatesFileName, "TaxRate")
        {
            // A new file starts with a single active rate, ID 1, named "N/A" at 0, so the list is
            // never empty at first use.
            if (!FileExists())
            {
                var newTax = new XElement("TaxRate",
                                          new XElement("ID", 1),
                                          new XElement("Name", "N/A"),
                                          new XElement("Rate", 0),
                                          new XElement("IsActive", true));
                CreateXDocument("TaxRates", "tax list", newTax);
            }
        }

        /// <summary>
        /// The id is taken from GetLastId, stored on the model, and written with the other fields.
        /// </summary>
        public void Add(TaxRateModel taxRate)
        {
            DocumentXML.Root.Add(new XElement("TaxRate", new XElement("ID", taxRate.Id = GetLastId),
                                                         new XElement("Name", taxRate.Name),
                                                         new XElement("Rate", taxRate.Rate),
                                                         new XElement("IsActive", taxRate.IsActive)));

        }

        /// <summary>
        /// An unknown id is ignored silently; with duplicate ids only the first match is changed.
        /// </summary>
        public void Update(TaxRateModel taxRate)
        {
            var updateElement = DocumentXML.Root.Elements("TaxRate")
                .Where(e => e.Element("ID").Value == taxRate.Id.ToString());

            if (updateElement.Any())
            {
                var first = updateElement.First();
                UpdateElement(first, "Name", taxRate.Name);
                first.SetElementValue("Rate", taxRate.Rate);
                UpdateElement(first, "IsActive", taxRate.IsActive);
            }
        }

        /// <summary>
        /// Descendants searches the whole document, and Single throws when the id is absent or
        /// appears more than once.
        /// </summary>
        public void Delete(TaxRateModel taxRate)
        {
            var deleteElement = DocumentXML.Descendants("TaxRate")
                                           .Single(c => c.Element("ID").Value == taxRate.Id.ToString());
            deleteElement.Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
