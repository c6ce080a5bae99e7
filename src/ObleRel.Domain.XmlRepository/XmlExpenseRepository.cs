/*
 * Maps "Expense" elements in a company XML document to ExpenseModel objects and back, using
 * DocumentXML, GetLastId and UpdateElement from BaseXMLCompanyPath. The constructor creates the
 * document when its file is missing. Collection builds a deferred query that parses the current
 * elements each time it is enumerated. Add, Update and Delete change DocumentXML, and SaveChanges
 * writes it through SaveDocument. Dates use the en-GB short format (day before month) both ways,
 * and decimals are read with the invariant culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using ObleRel.Domain.Properties;
using System;

namespace ObleRel.Domain.XmlRepository
{
    /// <summary>
    /// Repository for expenses, stored as "Expense" elements with tax and payment details.
    /// </summary>
    public class XmlExpenseRepository : BaseXMLCompanyPath, IRepository<ExpenseModel>
    {
         /// <summary>
         /// Gives defaults for records missing newer fields: no TaxRateID reads as 1, no TaxAmount
         /// as zero, and a missing or empty PaidBy as an empty string. A record holding only Amount
         /// 12.50 gets both SubTotal and Total of 12.50; with neither name present both are zero.
         /// </summary>
         public IEnumerable<ExpenseModel> Collection
         {
            get
            {
                // CategoryID, PaymentMethodID, Date and Description must exist; the first two may
                // be empty, which reads as null.
                var result = DocumentXML.Root.Elements("Expense").Select(e => new ExpenseModel
                {
                    Id = int.Parse(e.Element("ID").Value),
                    CategoryId = string.IsNullOrEmpty(e.Element("CategoryID").Value)
                        ? (int?)null
                        : int.Parse(e.Element("CategoryID").Value),
                    PaymentMethodId = string.IsNullOrEmpty(e.Element("PaymentMethodID").Value)
                        ? (int?)null
                        : int.Parse(e.Element("PaymentMethodID").Value),
                    Date = DateTime.Parse(e.Element("Date").Value, CultureInfo.GetCultureInfo("en-GB")),
                    PaidBy = e.Descendants("PaidBy").Any() && !string.IsNullOrEmpty(e.Element("PaidBy").Value)
                        ? e.Element("PaidBy").Value
                        : string.Empty,
                    SubTotal = e.Descendants("Subtotal").Any()
                        ? decimal.Parse(e.Element("Subtotal").Value, CultureInfo.InvariantCulture)
                        : e.Descendants("Amount").Any()
                            ? decimal.Parse(e.Element("Amount").Value, CultureInfo.InvariantCulture)
                            : decimal.Zero,
                    Total = e.Descendants("Total").Any()
                        ? decimal.Parse(e.Element("Total").Value, CultureInfo.InvariantCulture)
                        : e.Descendants("Amount").Any()
                            ? decimal.Parse(e.Element("Amount").Value, CultureInfo.InvariantCulture)
                            : decimal.Zero,
                    TaxRateId = !e.Descendants("TaxRateID").Any() ? 1 : int.Parse(e.Element("TaxRateID").Value),
                    TaxAmount = e.Descendants("TaxAmount").Any() ? decimal.Parse(e.Element("TaxAmount").Value, CultureInfo.InvariantCulture) : decimal.Zero,
                    Description = e.Element("Description").Value
                });

                // Ordered by ID, which follows insertion order because IDs come from GetLastId.
                return result.OrderBy(s => s.Id);
            }
        }

        public XmlExpenseRepository(IPaths paths)
            : base(paths, Settings.Default.ExpenseFileName, "Expense")
        {
            // Runs only when the file is absent, so an existing expense list is kept.
            if (!FileExists()) CreateXDocument("Expenses", "Expense list");
        }

        public void Add(ExpenseModel expense)
        {
            // The assignment inside the ID element writes the new ID back to the caller's model. A
            // null CategoryId or PaymentMethodId becomes an empty element, which Collection reads
            // back as null.
            DocumentXML.Root.Add(new XElement("Expense",
                new XElement("ID", expense.Id = GetLastId),
                new XElement("CategoryID", expense.CategoryId),
                new XElement("PaymentMethodID", expense.PaymentMethodId),
                new XElement("Date", expense.Date.ToString("d", CultureInfo.GetCultureInfo("en-GB"))),
                new XElement("PaidBy", expense.PaidBy),
                new XElement("Subtotal", expense.SubTotal),
                new XElement("Total", expense.Total),
                new XElement("TaxRateID", expense.TaxRateId),
                new XElement("TaxAmount", expense.TaxAmount),
                new XElement("Description", expense.Description)));
        }

        public void Update(ExpenseModel expense)
        {
            // Matches on the ID text against Id.ToString(). An unknown Id leaves the document
            // unchanged, and if IDs are duplicated only the first match is updated.
            var e = DocumentXML.Root.Elements("Expense").Where(c => c.Element("ID").Value == expense.Id.ToString());
            if (e.Any())
            {
                var element = e.First();

                // Null IDs are stored as empty strings so the reader maps them back to null.
                element.SetElementValue("CategoryID", expense.CategoryId.HasValue ? expense.CategoryId.ToString() : string.Empty);
                // SetElementValue adds the child if an older record lacks it, so the reader's
                // required CategoryID and PaymentMethodID stay present.
                element.SetElementValue("PaymentMethodID", expense.PaymentMethodId.HasValue ? expense.PaymentMethodId.ToString() : string.Empty);
                // Same en-GB format as Add, so dates written by either round-trip.
                element.SetElementValue("Date", expense.Date.ToString("d", CultureInfo.GetCultureInfo("en-GB")));
                UpdateElement(element, "PaidBy", expense.PaidBy);
                UpdateElement(element, "Subtotal", expense.SubTotal);
                UpdateElement(element, "Total", expense.Total);
                UpdateElement(element, "TaxRateID", expense.TaxRateId);
                UpdateElement(element, "TaxAmount", expense.TaxAmount);
                UpdateElement(element, "Description", expense.Description);
            }
        }

        /// <summary>
        /// Throws if the ID is absent or duplicated.
        /// </summary>
        public void Delete(ExpenseModel expense)
        {
            // Searches all descendants of the document, not only direct children of the root.
            var element = DocumentXML.Descendants("Expense").Single(c=> c.Element("ID").Value == expense.Id.ToString());
            element.Remove();
        }

        /// <summary>
        /// Call after Add, Update or Delete so the edited document is written through SaveDocument.
        /// </summary>
        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
