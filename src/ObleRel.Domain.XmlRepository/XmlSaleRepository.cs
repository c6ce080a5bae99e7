/*
 * Maps sale records held as child elements of an XML document's root to SaleModel objects and
 * back, for one company's documents file. The constructor first makes sure the file exists, either
 * by renaming a legacy file or by creating an empty document, and then renames any old "Document"
 * elements to "Sale". Add, Update and Delete change only the in-memory DocumentXML, so nothing
 * reaches disk until SaveChanges is called. Dates are written and read as short en-GB strings, and
 * amounts are read with the invariant culture, so both directions must keep the same formats.
 */
using System;
using System.Linq;
using ObleRel.Shared;
using ObleRel.Domain.Properties;
using ObleRel.Data;
using ObleRel.Data.Model;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlSaleRepository : BaseXMLCompanyPath,IRepository<SaleModel>
    {

        /// <summary>
        /// This is a deferred LINQ query, so each enumeration re-reads DocumentXML and reflects
        /// unsaved Add, Update and Delete calls. Optional elements become null when absent, and
        /// TotalDue falls back to Amount when it is missing.
        /// </summary>
        public IEnumerable<SaleModel> Collection => from c in DocumentXML.Root.Elements("Sale")
                                                    select new SaleModel
                                                    {
                                                        // ID, TypeID, ContractorID, Number, Amount,
                                                        // IssueDate, DueDate and Paid are read with no
                                                        // presence check, so a record lacking any of them
                                                        // makes enumeration throw. An empty UserID or
                                                        // PaymentMethodID, as Add writes for a null id,
                                                        // fails TryParse and reads back as null.
                                                        Id = int.Parse(c.Element("ID").Value),
                                                        TypeId = int.Parse(c.Element("TypeID").Value),
                                                        ParentId = c.Descendants("ParentId").Any() ? int.Parse(c.Element("ParentId").Value) : (int?)null,
                                                        SalesmanId = int.TryParse(c.Element("UserID").Value, out var salesPersonId) ? salesPersonId : (int?)null,
                                                        CustomerId = int.Parse(c.Element("ContractorID").Value),
                                                        PaymentMethodId = c.Descendants("PaymentMethodID").Any() && int.TryParse(c.Element("PaymentMethodID").Value, out var paymentMethodId) ? paymentMethodId : (int?)null,
                                                        Number = c.Element("Number").Value,
                                                        Total = Convert.ToDecimal(c.Element("Amount").Value, CultureInfo.InvariantCulture),
                                                        TotalDue = c.Descendants("TotalDue").Any() ? Convert.ToDecimal(c.Element("TotalDue").Value, CultureInfo.InvariantCulture) : Convert.ToDecimal(c.Element("Amount").Value, CultureInfo.InvariantCulture),
                                                        SaleDate = DateTime.Parse(c.Element("IssueDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                                                        DueDate = DateTime.Parse(c.Element("DueDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                                                        Paid = bool.Parse(c.Element("Paid").Value),
                                                        Message = c.Descendants("Message").Any() ? c.Element("Message").Value : null,
                                                        PurchaseOrder = c.Descendants("PurchaseOrder").Any() ? c.Element("PurchaseOrder").Value : null,
                                                        CustomField1 = c.Descendants("CustomField1").Any() ? c.Element("CustomField1").Value : null,
                                                        CustomField2 = c.Descendants("CustomField2").Any() ? c.Element("CustomField2").Value : null,
                                                        CustomField3 = c.Descendants("CustomField3").Any() ? c.Element("CustomField3").Value : null,
                                                        CustomDate = c.Descendants("CustomDate").Any() && !(string.IsNullOrEmpty(c.Element("CustomDate").Value)) ? DateTime.Parse(c.Element("CustomDate").Value, CultureInfo.GetCultureInfo("en-GB")) : (DateTime?)null,
                                                        AdditionalNotes = c.Descendants("AdditionalNotes").Any() ? c.Element("AdditionalNotes").Value : null
                                                    };

        /// <summary>
        /// Base arguments give the file name from settings and "Sale" as the element name used by
        /// Add, Update and Delete.
        /// </summary>
        public XmlSaleRepository(IPaths paths)
            : base(paths, Settings.Default.DocumentsFileName, "Sale")
        {
            if (!FileExists())
            {
                // An older company folder may hold "Document.xml"; renaming it keeps its records
                // instead of starting a new empty file.
                if (paths.FileExistInCompanyPath("Document.xml"))
                {
                    paths.RenameFile("Document.xml", Settings.Default.DocumentsFileName);
                }
                else
                {
                    CreateXDocument("Sales", "sale list");
                }
            }

            // This runs on every construction, after the legacy file may have been adopted, so its
            // "Document" elements are converted before Collection looks for "Sale".
            ChangeDocumentName();
        }

        /// <summary>
        /// The id comes from GetLastId and is also written back onto the passed model, so the
        /// caller can see the stored id after the call.
        /// </summary>
        public void Add(SaleModel sale)
        {
            var newElement = new XElement(elementName);
            newElement.Add(new XElement("ID", sale.Id = GetLastId));
            newElement.Add(new XElement("TypeID", sale.TypeId));
            // ParentId and the text fields are written only when set, so Collection reads their
            // absence as null.
            if (sale.ParentId.HasValue)
            {
                newElement.Add(new XElement("ParentId", sale.ParentId));
            }
            // A null SalesmanId or PaymentMethodId still produces an element, but an empty one,
            // which Collection turns back into null.
            newElement.Add(new XElement("UserID", sale.SalesmanId));
            newElement.Add(new XElement("ContractorID", sale.CustomerId));
            newElement.Add(new XElement("PaymentMethodID", sale.PaymentMethodId));
            newElement.Add(new XElement("Number", sale.Number));
            // XElement formats decimal content with invariant rules, which matches the invariant
            // parsing in Collection, so 12.5 round-trips as "12.5".
            newElement.Add(new XElement("Amount", sale.Total));
            newElement.Add(new XElement("TotalDue", sale.TotalDue));
            // The "d" format under en-GB gives day/month/year, the same order Collection's en-GB
            // DateTime.Parse expects.
            newElement.Add(new XElement("IssueDate", sale.SaleDate.ToString("d", CultureInfo.GetCultureInfo("en-GB"))));
            newElement.Add(new XElement("DueDate", sale.DueDate.ToString("d", CultureInfo.GetCultureInfo("en-GB"))));
            newElement.Add(new XElement("Paid", sale.Paid));
            if (sale.Message != null)
            {
                newElement.Add(new XElement("Message", sale.Message));
            }
            if (sale.PurchaseOrder != null)
            {
                newElement.Add(new XElement("PurchaseOrder", sale.PurchaseOrder));
            }
            if (sale.CustomField1 != null)
            {
                newElement.Add(new XElement("CustomField1", sale.CustomField1));
            }
            if (sale.CustomField2 != null)
            {
                newElement.Add(new XElement("CustomField2", sale.CustomField2));
            }
            if (sale.CustomField3 != null)
            {
                newElement.Add(new XElement("CustomField3", sale.CustomField3));
            }
            if (sale.CustomDate != null)
            {
                newElement.Add(new XElement("CustomDate", sale.CustomDate.Value.ToString("d", CultureInfo.GetCultureInfo("en-GB"))));
            }
            if (sale.AdditionalNotes != null)
            {
                newElement.Add(new XElement("AdditionalNotes", sale.AdditionalNotes));
            }

            DocumentXML.Root.Add(newElement);
        }

        /// <summary>
        /// Finds the record by ID and overwrites its fields; null optional values are skipped, so
        /// the element already stored for them stays unchanged.
        /// </summary>
        public void Update(SaleModel sale)
        {
            // Single throws if no record, or more than one, has this ID, so updating an unsaved or
            // duplicated sale fails here.
            var updateElement = DocumentXML.Root.Elements(elementName).Single(c => c.Element("ID").Value == sale.Id.ToString());
            updateElement.SetElementValue("TypeID", sale.TypeId);
            if (sale.ParentId.HasValue)
            {
                UpdateElement(updateElement, "ParentId", sale.ParentId);
            }
            if (sale.SalesmanId.HasValue)
            {
                UpdateElement(updateElement, "UserID", sale.SalesmanId);
            }
            // SetElementValue creates the child if it is missing, so required fields are written
            // whether or not the record had them.
            updateElement.SetElementValue("ContractorID", sale.CustomerId);
            if (sale.PaymentMethodId.HasValue)
            {
                UpdateElement(updateElement, "PaymentMethodID", sale.PaymentMethodId);
            }
            UpdateElement(updateElement, "Number", sale.Number);
            updateElement.SetElementValue("Amount", sale.Total);
            UpdateElement(updateElement, "TotalDue", sale.TotalDue);
            // Dates are rewritten in the same en-GB short form as Add, keeping Collection's
            // parsing consistent.
            updateElement.SetElementValue("IssueDate", sale.SaleDate.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
            updateElement.SetElementValue("DueDate", sale.DueDate.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
            updateElement.SetElementValue("Paid", sale.Paid);
            if (sale.Message != null)
            {
                UpdateElement(updateElement, "Message", sale.Message);
            }
            if (sale.PurchaseOrder != null)
            {
                UpdateElement(updateElement, "PurchaseOrder", sale.PurchaseOrder);
            }
                if (sale.CustomField1 != null)
            {
                UpdateElement(updateElement, "CustomField1", sale.CustomField1);
            }
            if (sale.CustomField2 != null)
            {
                UpdateElement(updateElement, "CustomField2", sale.CustomField2);
            }
            if (sale.CustomField3 != null)
            {
                UpdateElement(updateElement, "CustomField3", sale.CustomField3);
            }
            if (sale.CustomDate != null)
            {
                var dateString = sale.CustomDate.Value.ToString("d", CultureInfo.GetCultureInfo("en-GB"));
                UpdateElement(updateElement, "CustomDate", dateString);
            }
            if (sale.AdditionalNotes != null)
            {
                UpdateElement(updateElement, "AdditionalNotes", sale.AdditionalNotes);
            }
        }

        /// <summary>
        /// Descendants searches the whole tree, not just root children, and Single throws when the
        /// ID is missing or repeated.
        /// </summary>
        public void Delete(SaleModel sale)
        {
            var deleteElement = DocumentXML.Descendants(elementName).Single(c => c.Element("ID").Value == sale.Id.ToString());

            deleteElement.Remove();
        }

        /// <summary>
        /// Renames the legacy "Document" record element to "Sale" so older files load under the
        /// current element name.
        /// </summary>
        private void ChangeDocumentName()
        {
            // Only direct root children are tested, but if any exist, every "Document" descendant
            // is renamed.
            if (!DocumentXML.Root.Elements("Document").Any()) { return; }
            // The matches are collected into a list first, so the full set is fixed before any
            // name changes.
            var documents = DocumentXML.Descendants("Document").ToList(); 
            foreach (var document in documents)
            {
                document.Name = "Sale";
            }
        }

        /// <summary>
        /// The only point where edits made by the other methods are persisted.
        /// </summary>
        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
