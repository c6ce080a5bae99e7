/*
 * Keeps purchase headers as Purchase XML elements and converts them to and from PurchaseModel.
 * Collection projects the elements lazily, so each enumeration sees the current DocumentXML. Add
 * builds a new element, Update rewrites one found by ID and Delete removes one, and none of them
 * reaches SaveDocument until SaveChanges runs. Add writes the core fields every time, but it
 * writes the text and custom fields only when they are non-null, and Collection reads absent ones
 * as null, so a null survives the round trip. Dates use the en-GB short date pattern, day first,
 * and keep no time of day.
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
    public class XmlPurchaseRepository : BaseXMLCompanyPath, IRepository<PurchaseModel>
    {
        /// <summary>
        /// Optional values have fallbacks. UserID and PaymentMethodID become null when their text
        /// does not parse as an int, which covers the empty element Add writes for a null. A
        /// missing Number reads as empty. A missing TotalDue reads as the Amount, so a stored
        /// Amount of 100 with no TotalDue yields TotalDue 100.
        /// </summary>
        public IEnumerable<PurchaseModel> Collection => DocumentXML.Root.Elements("Purchase")
            .Select(c => new PurchaseModel
            {
                Id                  = int.Parse(c.Element("ID").Value),
                TypeId               = int.Parse(c.Element("TypeID").Value),
                UserId              = int.TryParse(c.Element("UserID").Value, out var userId) ? (int?)userId : null, 
                SupplierId           = int.Parse(c.Element("SupplierID").Value),
                PaymentMethodId     = int.TryParse(c.Element("PaymentMethodID").Value, out var paymentMethodId) ? (int?)paymentMethodId : null,
                Number             = c.Descendants("Number").Any() ? c.Element("Number").Value : string.Empty,
                Total              = System.Convert.ToDecimal(c.Element("Amount").Value, CultureInfo.InvariantCulture),
                TotalDue           = c.Descendants("TotalDue").Any() ? System.Convert.ToDecimal(c.Element("TotalDue").Value, CultureInfo.InvariantCulture) : System.Convert.ToDecimal(c.Element("Amount").Value, CultureInfo.InvariantCulture),
                PurchaseDate        = System.DateTime.Parse(c.Element("PurchaseDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                DueDate             = System.DateTime.Parse(c.Element("PaymentDueDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                Paid               = bool.Parse(c.Element("Paid").Value),
                ReferenceNumber       = c.Descendants("ReferenceNumber").Any() ? c.Element("ReferenceNumber").Value : null,
                Message            = c.Descendants("Message").Any()      ? c.Element("Message").Value             : null,
                CustomField1       = c.Descendants("CustomField1").Any() ? c.Element("CustomField1").Value        : null,
                CustomField2       = c.Descendants("CustomField2").Any() ? c.Element("CustomField2").Value        : null,
                CustomField3       = c.Descendants("CustomField3").Any() ? c.Element("CustomField3").Value        : null,
                CustomDate         = c.Descendants("CustomDate").Any()   ? System.DateTime.Parse(c.Element("CustomDate").Value, CultureInfo.GetCultureInfo("en-GB")) : (System.DateTime?) null,
                AdditionalNotes    = c.Descendants("AdditionalNotes").Any() ? c.Element("AdditionalNotes").Value : null
            });

        /// <summary>
        /// When FileExists reports no file, CreateXDocument is called with the Purchases root name
        /// and a description. Collection and Add both dereference DocumentXML.Root.
        /// </summary>
        public XmlPurchaseRepository(IPaths paths) : base(paths, Settings.Default.PurchaseFileName, "Purchase")
        {
            if (!FileExists())
                CreateXDocument("Purchases", "purchase list");
        }

        /// <summary>
        /// Rewrites the TypeID of every purchase whose TypeID text is exactly "1" to "6", in memory
        /// only, so SaveChanges is still needed to keep the change. The matches are gathered with
        /// ToList before the loop edits them.
        /// </summary>
        public void UpdatePurchaseTypeID()
        {
            var result = DocumentXML.Root.Elements("Purchase")
                                    .Where(s => s.Element("TypeID").Value == "1")
                                    .ToList();

            if (result.Count() <= 0)
                return;

            foreach (var purchase in result)
            {
                purchase.Element("TypeID").Value = "6";
            }
        }

        public void Add(PurchaseModel purchase)
        {
            var xmlPurchase = new XElement("Purchase");
            // The model's Id is assigned from GetLastId here, so the caller sees the new ID after
            // Add.
            xmlPurchase.Add(new XElement("ID", purchase.Id = GetLastId));
            xmlPurchase.Add(new XElement("TypeID", purchase.TypeId));
            // A null UserID or PaymentMethodID produces an empty element, which TryParse in
            // Collection turns back into null.
            xmlPurchase.Add(new XElement("UserID", purchase.UserId));
            xmlPurchase.Add(new XElement("SupplierID", purchase.SupplierId));
            xmlPurchase.Add(new XElement("PaymentMethodID", purchase.PaymentMethodId));
            xmlPurchase.Add(new XElement("Number", purchase.Number));
            xmlPurchase.Add(new XElement("Amount", purchase.Total));
            xmlPurchase.Add(new XElement("TotalDue", purchase.TotalDue));
            xmlPurchase.Add(new XElement("PurchaseDate", purchase.PurchaseDate.ToString("d", CultureInfo.GetCultureInfo("en-GB"))));
            xmlPurchase.Add(new XElement("PaymentDueDate", purchase.DueDate.ToString("d", CultureInfo.GetCultureInfo("en-GB"))));
            xmlPurchase.Add(new XElement("Paid", purchase.Paid));

            // Optional fields are left out entirely when null, matching the Any() checks in
            // Collection that map a missing element to null.
            if (purchase.Message != null) xmlPurchase.Add(new XElement("Message", purchase.Message));
            if (purchase.ReferenceNumber != null) xmlPurchase.Add(new XElement("ReferenceNumber", purchase.ReferenceNumber));
            if (purchase.CustomField1 != null) xmlPurchase.Add(new XElement("CustomField1", purchase.CustomField1));
            if (purchase.CustomField2 != null) xmlPurchase.Add(new XElement("CustomField2", purchase.CustomField2));
            if (purchase.CustomField3 != null) xmlPurchase.Add(new XElement("CustomField3", purchase.CustomField3));
            if (purchase.CustomDate != null) xmlPurchase.Add(new XElement("CustomDate", ((System.DateTime) purchase.CustomDate).ToString("d", CultureInfo.GetCultureInfo("en-GB"))));
            if (purchase.AdditionalNotes != null) xmlPurchase.Add(new XElement("AdditionalNotes", purchase.AdditionalNotes));

            DocumentXML.Root.Add(xmlPurchase);
        }

        public void Update(PurchaseModel purchase)
        {
            // Single throws when no purchase or several purchases have this ID.
            var xml = DocumentXML.Root.Elements("Purchase").Single(c => c.Element("ID").Value == purchase.Id.ToString());
            xml.SetElementValue("TypeID", purchase.TypeId);
            UpdateElement(xml,"UserID", purchase.UserId);
            xml.SetElementValue("SupplierID", purchase.SupplierId);
            UpdateElement(xml, "PaymentMethodID", purchase.PaymentMethodId);
            xml.SetElementValue("Number", purchase.Number);
            xml.SetElementValue("Amount", purchase.Total);
            UpdateElement(xml,"TotalDue", purchase.TotalDue);
            xml.SetElementValue("PurchaseDate", purchase.PurchaseDate.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
            xml.SetElementValue("PaymentDueDate", purchase.DueDate.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
            xml.SetElementValue("Paid", purchase.Paid);
            // A null optional field leaves whatever is stored untouched, so Update can set these
            // fields but cannot clear them back to absent.
            if (purchase.Message != null) xml.SetElementValue("Message", purchase.Message);
            if (purchase.ReferenceNumber != null) xml.SetElementValue("ReferenceNumber", purchase.ReferenceNumber);
            if (purchase.CustomField1 != null) UpdateElement(xml,"CustomField1", purchase.CustomField1);
            if (purchase.CustomField2 != null) UpdateElement(xml,"CustomField2", purchase.CustomField2);
            if (purchase.CustomField3 != null) UpdateElement(xml, "CustomField3", purchase.CustomField3);
            if (purchase.CustomDate != null)
            {
                // CustomDate is stored as an en-GB short date string, the same format that Add
                // writes and Collection parses.
                var cDate = ((System.DateTime) purchase.CustomDate).ToString("d", CultureInfo.GetCultureInfo("en-GB"));
                xml.SetElementValue("CustomDate", cDate);
            }
            if (purchase.AdditionalNotes != null) xml.SetElementValue("AdditionalNotes", purchase.AdditionalNotes);
        }

        public void Delete(PurchaseModel purchase)
        {
            // Single throws when the ID is missing or repeated.
            DocumentXML.Descendants("Purchase").Single(c => c.Element("ID").Value == purchase.Id.ToString()).Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
