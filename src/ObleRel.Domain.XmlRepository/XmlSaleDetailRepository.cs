/*
 * Stores sale line items as child elements of one XML document kept in the company path, and maps
 * them to and from SaleDetailModel. The constructor first makes sure a document exists, renaming
 * an older file or creating a fresh one, then renames older item elements in memory. Add, Update
 * and Delete only edit the in-memory document and none of them saves; SaveChanges hands the
 * document to the base SaveDocument. Collection reads back whatever those edits left and fills
 * defaults for elements that older items lack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObleRel.Shared;
using ObleRel.Data;
using ObleRel.Data.Model;
using System.Globalization;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlSaleDetailRepository : BaseXMLCompanyPath, IRepository<SaleDetailModel>
    {
        /// <summary>
        /// ID, DocumentID, ProductID, Amount, Quantity, TaxRateID, NetAmount, GrossAmount and
        /// TaxAmount have no default. If one is missing from any item, Element returns null and
        /// reading Value throws, but only when the query is enumerated, not when this getter
        /// returns.
        /// </summary>
        public IEnumerable<SaleDetailModel> Collection
        {
            get
            {
                // This is a lazy query over the live document, so every enumeration parses again
                // and reflects edits made since. Optional elements default as follows: missing
                // text fields become empty, missing TaxRate2ID and TaxRate3ID become 1, missing
                // Tax2Amount and Tax3Amount become 0, a missing or empty Discount or Cost becomes
                // null, and a missing Index becomes 0. Numbers are parsed with the invariant
                // culture, so "12.50" reads as twelve and a half on any machine.
                return DocumentXML.Root.Elements(elementName).Select(c => new SaleDetailModel
                {
                    Id = int.Parse(c.Element("ID").Value),
                    SaleId = int.Parse(c.Element("DocumentID").Value),
                    ProductId = int.Parse(c.Element("ProductID").Value),
                    UnitPrice = decimal.Parse(c.Element("Amount").Value, CultureInfo.InvariantCulture),
                    ProductName = c.Descendants("ProductName").Any() ? c.Element("ProductName").Value : string.Empty,
                    Description = c.Descendants("Description").Any() ? c.Element("Description").Value : string.Empty,
                    Units = c.Descendants("Units").Any() ? c.Element("Units").Value : string.Empty,
                    Quantity = decimal.Parse(c.Element("Quantity").Value, CultureInfo.InvariantCulture),
                    TaxRateId = int.Parse(c.Element("TaxRateID").Value),
                    TaxRate2Id = !c.Descendants("TaxRate2ID").Any() ? 1 : int.Parse(c.Element("TaxRate2ID").Value),
                    TaxRate3Id = !c.Descendants("TaxRate3ID").Any() ? 1 : int.Parse(c.Element("TaxRate3ID").Value),
                    SubTotal = decimal.Parse(c.Element("NetAmount").Value, CultureInfo.InvariantCulture),
                    Total = decimal.Parse(c.Element("GrossAmount").Value, CultureInfo.InvariantCulture),
                    TaxAmount = decimal.Parse(c.Element("TaxAmount").Value, CultureInfo.InvariantCulture),
                    Tax2Amount = c.Descendants("Tax2Amount").Any() ? decimal.Parse(c.Element("Tax2Amount").Value, CultureInfo.InvariantCulture) : 0,
                    Tax3Amount = c.Descendants("Tax3Amount").Any() ? decimal.Parse(c.Element("Tax3Amount").Value, CultureInfo.InvariantCulture) : 0,
                    Discount = c.Descendants("Discount").Any() && !String.IsNullOrEmpty(c.Element("Discount").Value) ? (decimal?)decimal.Parse(c.Element("Discount").Value, CultureInfo.InvariantCulture) : null,
                    Cost = c.Descendants("Cost").Any() && !String.IsNullOrEmpty(c.Element("Cost").Value) ? (decimal?)decimal.Parse(c.Element("Cost").Value, CultureInfo.InvariantCulture) : null,
                    Index = c.Descendants("Index").Any() ? int.Parse(c.Element("Index").Value) : 0
                });
            }
        }

        /// <summary>
        /// The base receives the configured file name and the element name SaleItem. When the
        /// configured file is absent but a file named DocumentItems.xml exists, that file is
        /// renamed to the configured name so its items carry over. Only when neither exists is a
        /// new document created through CreateXDocument.
        /// </summary>
        public XmlSaleDetailRepository(IPaths paths) : base(paths, Properties.Settings.Default.DocumentItemsFileName, "SaleItem")
        {
            if (!FileExists())
            {
                if (paths.FileExistInCompanyPath("DocumentItems.xml"))
                {
                    paths.RenameFile("DocumentItems.xml", Properties.Settings.Default.DocumentItemsFileName);
                }
                else
                {
                    CreateXDocument("SaleItems", "items list");
                }
            }
            // Runs after the file check, on whichever document the base holds. It needs
            // DocumentXML.Root to be non-null.
            ChangeDocumentName();
        }

        public void Add(SaleDetailModel item)
        {
            // The assignment inside the ID element sets item.Id and writes that same value, so the
            // caller's model carries its new ID after Add. A null Discount or Cost becomes an
            // empty element, which Collection reads back as null. XElement writes decimals in
            // invariant form, which matches the invariant parse, so 12.5 is stored as "12.5" on
            // any machine.
            DocumentXML.Root.Add(new XElement(elementName,
                    new XElement("ID", item.Id = GetLastId),
                    new XElement("DocumentID", item.SaleId),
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
                    new XElement("Cost", item.Cost),
                    new XElement("Index", item.Index)));
        }

        public void Delete(SaleDetailModel item)
        {
            // Single throws InvalidOperationException when no item, or more than one, has this ID,
            // so deleting an unknown line fails rather than doing nothing. The match compares
            // text, so a stored "007" would not match Id 7.
            DocumentXML.Descendants(elementName).Single(c => c.Element("ID").Value == item.Id.ToString()).Remove();
        }

        public void Update(SaleDetailModel item)
        {
            // This uses the same Single lookup as Delete, so an unknown or repeated ID throws
            // before any element changes.
            var xItem = DocumentXML.Root.Elements(elementName).Single(c => c.Element("ID").Value == item.Id.ToString());
            xItem.SetElementValue("DocumentID", item.SaleId);
            xItem.SetElementValue("ProductID", item.ProductId);
            xItem.SetElementValue("Amount", item.UnitPrice);
            // SetElementValue also adds a missing child, so the two branches differ only on null.
            // For a null ProductName, SetElementValue removes an existing element, while Add
            // creates an empty one when the element was absent.
            if (xItem.Descendants("ProductName").Any())
            {
                xItem.SetElementValue("ProductName", item.ProductName);
            }
            else
            {
                xItem.Add(new XElement("ProductName", item.ProductName));
            }
            if (xItem.Descendants("Description").Any())
            {
                xItem.SetElementValue("Description", item.Description);
            }
            else
            {
                xItem.Add(new XElement("Description", item.Description));
            }
            // SetElementValue with a null value removes the child, so a null Units deletes the
            // element and Collection then reads Units as an empty string.
            xItem.SetElementValue("Units", item.Units);
            xItem.SetElementValue("Quantity", item.Quantity);
            // Discount, the second and third tax fields and Index go through the base
            // UpdateElement helper. How that helper treats a missing element or a null value is
            // defined there.
            UpdateElement(xItem, "Discount", item.Discount);
            xItem.SetElementValue("TaxRateID", item.TaxRateId);
            UpdateElement(xItem, "TaxRate2ID", item.TaxRate2Id);
            UpdateElement(xItem, "TaxRate3ID", item.TaxRate3Id);
            xItem.SetElementValue("TaxAmount", item.TaxAmount);
            UpdateElement(xItem, "Tax2Amount", item.Tax2Amount);
            UpdateElement(xItem, "Tax3Amount", item.Tax3Amount);
            xItem.SetElementValue("NetAmount", item.SubTotal);
            xItem.SetElementValue("GrossAmount", item.Total);
            UpdateElement(xItem, "Index", item.Index);
        }

        /// <summary>
        /// Renames items stored under the older element name DocumentItem to the current element
        /// name, in memory only; the change reaches the file when SaveChanges runs. The matches are
        /// copied to a list first, so the renaming does not happen while the Descendants query is
        /// still walking the tree.
        /// </summary>
        private void ChangeDocumentName()
        {
            if (!DocumentXML.Root.Elements("DocumentItem").Any())
                return;
            var queryItems = DocumentXML.Descendants("DocumentItem").ToList();
            foreach (var item in queryItems)
            {
                item.Name = elementName;
            }
        }

        public void SaveChanges()
        {
            // Persists every pending edit, including the element renames made in the constructor.
            SaveDocument();
        }
    }
}
