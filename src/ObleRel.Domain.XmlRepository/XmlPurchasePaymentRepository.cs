/*
 * Stores payments made against purchases as PurchasePayment XML elements and maps them to
 * PurchasePaymentModel. Collection re-reads DocumentXML on every enumeration because the Select is
 * deferred. Add and Update edit the document in memory, and SaveChanges passes it to SaveDocument.
 * Payment dates are written and parsed with the en-GB short date pattern, day before month, so the
 * stored text is read the same way on any machine culture, and any time of day is dropped.
 */
using System;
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
    public class XmlPurchasePaymentRepository : BaseXMLCompanyPath, IRepository<PurchasePaymentModel>
    {
        public IEnumerable<PurchasePaymentModel> Collection => DocumentXML.Root.Elements("PurchasePayment")
            .Select(p =>  new PurchasePaymentModel
            {
                Id        = int.Parse(p.Element("ID").Value),
                PurchaseId    = int.Parse(p.Element("PurchaseID").Value),
                Note      = p.Element("Note").Value,
                PaymentDate = DateTime.Parse(p.Element("PaymentDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                Amount    = decimal.Parse(p.Element("Amount").Value, CultureInfo.InvariantCulture),
            });

        public XmlPurchasePaymentRepository(IPaths paths) : base(paths, Settings.Default.PurchasePaymentFileName, "PurchasePayment")
        {
            if (!FileExists())
                CreateXDocument("PurchasePayments", "purchase payments list");
        }

        /// <summary>
        /// As in the other repositories, the payment's Id is set from GetLastId while the element
        /// is built, so the caller sees the new ID.
        /// </summary>
        public void Add(PurchasePaymentModel payment)
        {
            DocumentXML.Root.Add(new XElement("PurchasePayment",
                new XElement("ID", payment.Id = GetLastId),
                new XElement("PurchaseID", payment.PurchaseId),
                new XElement("Note", payment.Note),
                new XElement("PaymentDate", payment.PaymentDate.ToString("d", CultureInfo.GetCultureInfo("en-GB"))),
                new XElement("Amount", payment.Amount)
            ));
        }

        public void Update(PurchasePaymentModel payment)
        {
            // Unlike Delete, an unknown Id is ignored and Update returns without change. Only
            // Note, PaymentDate and Amount are rewritten, and PurchaseID stays as stored.
            var item = DocumentXML.Root.Elements("PurchasePayment").Where(c => c.Element("ID").Value == payment.Id.ToString());
            if (item.Any())
            {
                var element = item.First();
                UpdateElement(element, "Note", payment.Note);
                element.SetElementValue("PaymentDate", payment.PaymentDate.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
                element.SetElementValue("Amount", payment.Amount);
            }
        }

        public void Delete(PurchasePaymentModel payment)
        {
            // Single throws when no payment or more than one has this ID.
            DocumentXML.Descendants("PurchasePayment").Single(c => c.Element("ID").Value == payment.Id.ToString()).Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
