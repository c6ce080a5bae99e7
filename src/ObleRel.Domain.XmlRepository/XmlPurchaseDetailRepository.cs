/*
 * Maps purchase line items between PurchaseItem XML elements and PurchaseDetailModel objects
 * through the IRepository contract. The constructor prepares the company file, and Collection
 * projects each element into a model when it is enumerated. Add, Update and Delete edit the shared
 * DocumentXML in memory until SaveChanges calls SaveDocument. Amounts round-trip through invariant
 * formatting: XElement writes decimals with XmlConvert and Collection parses them with
 * InvariantCulture, so a value such as 12.50 reads back unchanged on any machine culture. Update
 * and Delete find the element by comparing its ID text with the model's Id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Domain.Properties;
using ObleRel.Shared;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlPurchaseDetailRepository : BaseXMLCompanyPath, IRepository<PurchaseDetailModel>
    {
        /// <summary>
        /// Rebuilt from the XML on every enumeration, so each read reflects unsaved edits. Elements
        /// added by later versions are optional: a missing ProductName or Description reads as
        /// empty, a missing TaxRate2ID/TaxRate3ID as 1, a missing Tax2Amount/Tax3Amount as 0, a
        /// missing Index as 0. Discount is null when absent or empty, because Add writes an empty
        /// element for a null discount.
        /// </summary>
        public IEnumerable<PurchaseDetailModel> Collection => DocumentXML.Root.Elements("PurchaseItem").Select(c => new PurchaseDetailModel
        {
            Id              = int.Parse(c.Element("ID").Value),
            PurchaseId      = int.Parse(c.Element("PurchaseID").Value),
            ProductId       = int.Parse(c.Element("ProductID").Value),
            UnitPrice       = decimal.Parse(c.Element("Amount").Value, CultureInfo.InvariantCulture),
            ProductName     = c.Descendants("ProductName").Any()     ? c.Element("ProductName").Value                              : string.Empty,
            Description     = c.Descendants("Description").Any()     ? c.Element("Description").Value                              : string.Empty,
            Units           = c.Element("Units").Value,
            Quantity        = decimal.Parse(c.Element("Quantity").Value, CultureInfo.InvariantCulture),
            TaxRateId       = int.Parse(c.Element("TaxRateID").Value),
            TaxRate2Id      = c.Descendants("TaxRate2ID").Any() == false ? 1 : int.Parse(c.Element("TaxRate2ID").Value),
            TaxRate3Id      = c.Descendants("TaxRate3ID").Any() == false ? 1 : int.Parse(c.Element("TaxRate3ID").Value),
            SubTotal        = decimal.Parse(c.Element("NetAmount").Value, CultureInfo.InvariantCulture),
            Total           = decimal.Parse(c.Element("GrossAmount").Value, CultureInfo.InvariantCulture),
            TaxAmount       = decimal.Parse(c.Element("TaxAmount").Value, CultureInfo.InvariantCulture),
            Tax2Amount      = c.Descendants("Tax2Amount").Any() ? decimal.Parse(c.Element("Tax2Amount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
            Tax3Amount      = c.Descendants("Tax3Amount").Any() ? decimal.Parse(c.Element("Tax3Amount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
            Discount        = c.Descendants("Discount").Any() && !string.IsNullOrEmpty(c.Element("Discount").Value) ? decimal.Parse(c.Element("Discount").Value, CultureInfo.InvariantCulture) : (decimal?)null,
            Index           = c.Descendants("Index").Any() ? int.Parse(c.Element("Index").Value) : 0
        });

        /// <summary>
        /// The base class receives the file name from settings and the item element name. When
        /// FileExists reports no file, CreateXDocument is called with the root name and a
        /// description. Collection and Add both dereference DocumentXML.Root, so they rely on a
        /// document being in place after this constructor.
        /// </summary>
        public XmlPurchaseDetailRepository(IPaths paths) : base(paths, Settings.Default.PurchaseItemFileName, "PurchaseItem")
        {
            if (!FileExists())
                CreateXDocument("PurchaseItems", "purchase items list");
        }

        public void Add(PurchaseDetailModel item)
        {
            // The model's Id is overwritten with GetLastId inside this call, so after Add returns,
            // the caller's object carries the ID that was written. Every element is written,
            // including the optional ones that Collection tolerates as missing. Element order
            // differs from Update's, which does not matter because Collection looks children up by
            // name.
            DocumentXML.Root.Add(new XElement("PurchaseItem",
                    new XElement("ID", item.Id = GetLastId),
                    new XElement("PurchaseID", item.PurchaseId),
                    new XElement("ProductID", item.ProductId),
                    new XElement("Amount", item.UnitPrice),
                    new XElement("ProductName", item.ProductName),
                    new XElement("Description", item.Description),
                    new XElement("Units", item.Units),
                    new XElement("Quantity", item.Quantity),
                    new XElement("TaxRateID", item.TaxRateId),
                    new XElement("TaxRate2ID", item.TaxRate2Id),
                    new XElement("TaxRate3ID", item.TaxRate3Id),
                    new XElement("Discount", item.Discount),
                    new XElement("NetAmount", item.SubTotal),
                    new XElement("GrossAmount", item.Total),
                    new XElement("TaxAmount", item.TaxAmount),
                    new XElement("Tax2Amount", item.Tax2Amount),
                    new XElement("Tax3Amount", item.Tax3Amount),
                    new XElement("Index", item.Index)
                ));
        }

        public void Delete(PurchaseDetailModel item)
        {
            // Single throws if no PurchaseItem has this ID or if two share it, so deleting an item
            // that was never added fails rather than doing nothing.
            DocumentXML.Descendants("PurchaseItem").Single(c => c.Element("ID").Value == item.Id.ToString()).Remove();
        }

        public void Update(PurchaseDetailModel item)
        {
            // Same lookup as Delete: Single throws when the ID is absent or duplicated, and the ID
            // element itself is never changed.
            var xml = DocumentXML.Root.Elements("PurchaseItem").Single(c => c.Element("ID").Value == item.Id.ToString());
            xml.SetElementValue("PurchaseID", item.PurchaseId);
            xml.SetElementValue("ProductID", item.ProductId);
            xml.SetElementValue("Amount", item.UnitPrice);
            xml.SetElementValue("ProductName", item.ProductName);
            // Description, Units, the second and third tax fields and Index go through
            // UpdateElement. The others use SetElementValue, which adds the child if it is missing
            // and sets its text otherwise.
            UpdateElement(xml, "Description", item.Description);
            UpdateElement(xml, "Units", item.Units);
            xml.SetElementValue("Quantity", item.Quantity);
            // SetElementValue removes the Discount element when the value is null, and Collection
            // reads that back as a null discount.
            xml.SetElementValue("Discount", item.Discount);
            xml.SetElementValue("TaxRateID", item.TaxRateId);
            UpdateElement(xml, "TaxRate2ID", item.TaxRate2Id);
            UpdateElement(xml, "TaxRate3ID", item.TaxRate3Id);
            xml.SetElementValue("TaxAmount", item.TaxAmount);
            UpdateElement(xml, "Tax2Amount", item.Tax2Amount);
            UpdateElement(xml, "Tax3Amount", item.Tax3Amount);
            xml.SetElementValue("NetAmount", item.SubTotal);
            xml.SetElementValue("GrossAmount", item.Total);
            UpdateElement(xml, "Index", item.Index);
        }

        /// <summary>
        /// Add, Update and Delete touch only DocumentXML, and nothing they change is handed to
        /// SaveDocument until this is called.
        /// </summary>
        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
