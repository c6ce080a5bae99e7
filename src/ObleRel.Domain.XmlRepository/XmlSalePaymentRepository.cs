/*
 * Stores payments made against sales as elements of one XML document in the company path and maps
 * them to SalePaymentModel. Add, Update and Delete edit the in-memory document, and SaveChanges
 * writes it through the base class. Dates pass through the en-GB culture in both directions, and
 * amounts pass through the invariant culture.
 */
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Domain.Properties;
using ObleRel.Shared;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlSalePaymentRepository : BaseXMLCompanyPath, IRepository<SalePaymentModel>
    {
        public IEnumerable<SalePaymentModel> Collection
        {
            get
            {
                // Every payment must have ID, DocumentID, Note, PaymentDate and Amount, or Value
                // throws during enumeration. Dates are written with the en-GB short date "d",
                // which puts the day first and has no time, and are parsed with that same culture.
                // Day and month therefore keep their order, but any time of day is lost.
                return DocumentXML.Root.Elements(elementName).Select(p => new SalePaymentModel
                {
                    Id = int.Parse(p.Element("ID").Value),
                    SaleId = int.Parse(p.Element("DocumentID").Value),
                    Note = p.Element("Note").Value,
                    PaymentDate = DateTime.Parse(p.Element("PaymentDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                    Amount = decimal.Parse(p.Element("Amount").Value, CultureInfo.InvariantCulture)
                });
            }
        }

        public XmlSalePaymentRepository(IPaths paths)
            : base(paths, Settings.Default.PaymentsFileName, "Payment")
        {
            if (!FileExists())
            {
                CreateXDocument("Payments", "sale payments list");
            }
        }

        public void Add(SalePaymentModel payment)
        {
            // As in the sale detail repository, the assignment inside the ID element gives the
            // caller's model its new Id.
            DocumentXML.Root.Add(new XElement(elementName,
                    new XElement("ID", payment.Id = GetLastId),
                    new XElement("DocumentID", payment.SaleId),
                    new XElement("Note", payment.Note),
                    new XElement("PaymentDate", payment.PaymentDate.ToString("d", CultureInfo.GetCultureInfo("en-GB"))),
                    new XElement("Amount", payment.Amount)));
        }

        /// <summary>
        /// The payments of the sale with this id.
        /// </summary>
        public IEnumerable<SalePaymentModel> Load(int Id)
        {
            // This is a lazy filter over Collection, so the document is read again each time the
            // result is enumerated. An unknown sale id yields an empty sequence.
            return Collection.Where(s => s.SaleId == Id);
        }

        public void Update(SalePaymentModel payment)
        {
            // Unlike Delete, an unknown Id is ignored silently, and if IDs repeat only the first
            // match changes. Only the note, date and amount are rewritten; the stored DocumentID
            // stays as it was.
            var xPayment = DocumentXML.Root.Elements(elementName).Where(c => c.Element("ID").Value == payment.Id.ToString());
            if (xPayment.Any())
            {
                var item = xPayment.First();
                UpdateElement(item, "Note", payment.Note);
                item.SetElementValue("PaymentDate", payment.PaymentDate.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
                item.SetElementValue("Amount", payment.Amount);
            }
        }

        public void Delete(SalePaymentModel payment)
        {
            // Single throws when no payment, or more than one, has this ID.
            DocumentXML.Descendants(elementName).Single(c => c.Element("ID").Value == payment.Id.ToString()).Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
