/*
 * Keeps payment methods as Payment elements in a company XML document, each with an ID, a Name and
 * an optional IsDefault flag that reads as false when absent. Before storing a method marked
 * default, Add and Update call ChangeDefault, which clears the flag on every other entry. All
 * edits stay in memory until SaveChanges.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using ObleRel.Domain.Properties;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlPaymentMethodRepository : BaseXMLCompanyPath, IRepository<PaymentMethodModel>
    {
        public IEnumerable<PaymentMethodModel> Collection =>
            DocumentXML.Root.Elements("Payment").Select(p => new PaymentMethodModel
            {
                Id = int.Parse(p.Element("ID").Value),
                Name = p.Element("Name").Value,
                IsDefault = p.Descendants("IsDefault").Any() && bool.Parse(p.Element("IsDefault").Value)
            });
        
        #region Constructor
        public XmlPaymentMethodRepository(IPaths paths) : base(paths,Settings.Default.PaymentMethodsFileName, "Payment")
        {
            if (!FileExists()) CreateXDocument("PaymentMethods", "payment method");
        }
        #endregion

        //ustawiamy wszystkie metody platnosci jako nie domysle
        #region Method
        public void ChangeDefault()
        {
            // The test matches only the exact text "true", which is how XElement writes a true
            // bool in Add. Entries without an IsDefault child are skipped, since Collection
            // already reads them as not default.
            foreach (var p in DocumentXML.Root.Elements("Payment").Where(s => s.Descendants("IsDefault").Any() && s.Element("IsDefault").Value == "true"))
            {
                p.Element("IsDefault").Value = "false";
            }
        }

        public void Add(PaymentMethodModel paymentMethod)
        {
            // Clearing runs before the new element is added, so the new entry keeps its true flag.
            if (paymentMethod.IsDefault) ChangeDefault();

            DocumentXML.Root.Add(new XElement("Payment",
                new XElement("ID", paymentMethod.Id = GetLastId),
                new XElement("Name", paymentMethod.Name),
                new XElement("IsDefault", paymentMethod.IsDefault)));
        }

        /// <summary>
        /// Like Add, this clears other defaults first, so marking a method default here leaves one.
        /// </summary>
        public void Update(PaymentMethodModel paymentMethod)
        {
            if (paymentMethod.IsDefault) ChangeDefault();

            var p = DocumentXML.Root.Elements( "Payment").Where(e => e.Element("ID").Value == paymentMethod.Id.ToString());
            if (p.Any()) 
            {
                var element = p.First();

                UpdateElement (element, "Name", paymentMethod.Name);
                UpdateElement (element, "IsDefault", paymentMethod.IsDefault);
            }
        }

        public void Delete(PaymentMethodModel paymentMethod)
        {
            // Throws InvalidOperationException when no Payment, or more than one Payment, has this
            // ID.
            var element = DocumentXML.Descendants("Payment").Single(c => c.Element("ID").Value == paymentMethod.Id.ToString());
            element.Remove();
        }

        public void SaveChanges() => SaveDocument();
        #endregion
    }
}
