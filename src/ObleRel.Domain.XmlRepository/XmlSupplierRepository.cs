/*
 * Stores links between a customer and a product with a cost, as "Supplier" elements in a company
 * XML file, and maps them to SupplierModel. The constructor creates an empty document when the
 * file is missing. Add, Update and Delete change DocumentXML in memory, and SaveChanges writes it
 * out.
 */
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Domain.Properties;
using ObleRel.Shared;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlSupplierRepository : BaseXMLCompanyPath, IRepository<SupplierModel>
    {
        /// <summary>
        /// This is a deferred query: it is re-run on every enumeration, and a missing element or
        /// unparsable value throws at that point. Cost is stored under "Price".
        /// </summary>
        public IEnumerable<SupplierModel> Collection => from s in DocumentXML.Root.Elements("Supplier")
                                                        select new SupplierModel
                                                        {
                                                            Id = int.Parse(s.Element("ID").Value),
                                                            CustomerId = int.Parse(s.Element("CustomerId").Value),
                                                            ProductId = int.Parse(s.Element("ProductId").Value),
                                                            Cost = decimal.Parse(s.Element("Price").Value, CultureInfo.InvariantCulture)
                                                        };

        public XmlSupplierRepository(IPaths paths) : base(paths, Settings.Default.SuppliersFileName, "Supplier")
        {
            if (!FileExists())
            {
                CreateXDocument("Suppliers", "suppliers list");
            }
        }

        /// <summary>
        /// The id from GetLastId is assigned to the model and written as ID. Cost is written as a
        /// decimal, so it is formatted invariantly, matching decimal.Parse in Collection.
        /// </summary>
        public void Add(SupplierModel supplier)
        {
            DocumentXML.Root.Add(new XElement("Supplier", new XElement("ID", supplier.Id = GetLastId),
                                                          new XElement("CustomerId", supplier.CustomerId),
                                                          new XElement("ProductId", supplier.ProductId),
                                                          new XElement("Price", supplier.Cost)));
        }

        /// <summary>
        /// When no record has the id, nothing changes and no error is raised; when several match,
        /// only the first is updated.
        /// </summary>
        public void Update(SupplierModel supplier)
        {
            var xmlSupplierId = supplier.Id.ToString();

            var supplierToUpdate = from s in DocumentXML.Root.Elements("Supplier")
                                   where s.Element("ID").Value == xmlSupplierId
                                   select s;

            if (supplierToUpdate.Any())
            {
                var updateElement = supplierToUpdate.First();
                updateElement.SetElementValue("CustomerId", supplier.CustomerId);
                updateElement.SetElementValue("ProductId", supplier.ProductId);
                updateElement.SetElementValue("Price", supplier.Cost);
            }
        }

        /// <summary>
        /// Deletes every link for one customer or for one product, whichever id is the only
        /// non-zero one. If both ids are zero, or both are set, nothing is removed. The record's
        /// own Id is not used.
        /// </summary>
        public void Delete(SupplierModel supplier)
        {
            if (supplier.CustomerId != 0 && supplier.ProductId == 0)
            {
                // The Remove extension collects the matches before detaching them, so removing
                // several in one call does not break the iteration.
                DocumentXML.Descendants("Supplier").Where(c => c.Element("CustomerId").Value == (supplier.CustomerId).ToString()).Remove();
            }
            else if (supplier.CustomerId == 0 && supplier.ProductId != 0)
            {
                DocumentXML.Descendants("Supplier").Where(c => c.Element("ProductId").Value == (supplier.ProductId).ToString()).Remove();
            }
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
