/*
 * Stores custom fee definitions as Fee elements in a company XML document and maps them to and
 * from CustomFeeModel. Collection rereads the Fee elements on every enumeration. Add, Update and
 * Delete change only the in-memory DocumentXML until SaveChanges calls SaveDocument. Update and
 * Delete find a fee by comparing the ID element's text with the model's Id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using ObleRel.Domain.Properties;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlCustomFeeRepository : BaseXMLCompanyPath, IRepository<CustomFeeModel>
    {
        #region Constructor
        public XmlCustomFeeRepository(IPaths paths)
            : base(paths, Settings.Default.CustomFeeFileName, "Fee")
        {
            if (!FileExists()) CreateXDocument("CustomFees", "fee list");
        }
        #endregion

        #region Properties
        /// <summary>
        /// The query is deferred, so each enumeration rereads the current document, unsaved edits
        /// included, and a missing child or unparsable text throws only at that point. Value is
        /// parsed with the invariant culture, which matches XElement: it writes 12.5m as "12.5"
        /// whatever the machine culture.
        /// </summary>
        public IEnumerable<CustomFeeModel> Collection => 
            DocumentXML.Root.Elements("Fee").Select(f =>
                new CustomFeeModel
                {
                    Id = int.Parse(f.Element("ID").Value),
                    ProductId = int.Parse(f.Element("ProductID").Value),
                    Name = f.Element("Name").Value,
                    TypeId = int.Parse(f.Element("Type").Value),
                    PlacementId = int.Parse(f.Element("Placement").Value),
                    Value = decimal.Parse(f.Element("Value").Value, CultureInfo.InvariantCulture),
                    ApplyAuto = bool.Parse(f.Element("ApplyAuto").Value),
                    ApplyInSales = bool.Parse(f.Element("ApplyInSales").Value),
                    ApplyInPurchases = bool.Parse(f.Element("ApplyInPurchases").Value),
                    IsActive = bool.Parse(f.Element("IsActive").Value)
                });  
        #endregion

        #region Methods
        public void Add(CustomFeeModel fee)
        {
            // The assignment inside the ID element also stores the GetLastId value in the caller's
            // fee, so the model and the XML carry the same Id.
            DocumentXML.Root.Add(new XElement("Fee",
                    new XElement("ID", fee.Id = GetLastId),
                    new XElement("ProductID", fee.ProductId),
                    new XElement("Name", fee.Name),
                    new XElement("Type", fee.TypeId),
                    new XElement("Placement", fee.PlacementId),
                    new XElement("Value", fee.Value),
                    new XElement("ApplyAuto", fee.ApplyAuto),
                    new XElement("ApplyInSales", fee.ApplyInSales),
                    new XElement("ApplyInPurchases", fee.ApplyInPurchases),
                    new XElement("IsActive", fee.IsActive)
                )
            );
        }

        public void Update(CustomFeeModel fee)
        {
            var customfee = DocumentXML.Root.Elements("Fee").Where(e => e.Element("ID").Value == fee.Id.ToString());

            // If no ID matches, nothing changes and no error is raised; with duplicate IDs only
            // the first element is updated.
            if (customfee.Any())
            {
                var element = customfee.First();

                // SetElementValue adds the child when it is missing, so an entry that lacks one of
                // these fields gains it here.
                element.SetElementValue("ProductID", fee.ProductId);
                UpdateElement(element, "Name", fee.Name);
                element.SetElementValue("Type", fee.TypeId);
                element.SetElementValue("Placement", fee.PlacementId);
                element.SetElementValue("Value", fee.Value);
                element.SetElementValue("ApplyAuto", fee.ApplyAuto);
                element.SetElementValue("ApplyInSales", fee.ApplyInSales);
                element.SetElementValue("ApplyInPurchases", fee.ApplyInPurchases);
                UpdateElement(element, "IsActive", fee.IsActive);
            }
        }

        public void Delete(CustomFeeModel fee)
        {
            // Single throws InvalidOperationException when no Fee, or more than one Fee, has this
            // ID.
            var element = DocumentXML.Descendants("Fee").Single(c => c.Element("ID").Value == fee.Id.ToString());
            element.Remove();
        }

        public void SaveChanges() => SaveDocument();
        #endregion
    }
}
