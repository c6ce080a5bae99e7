/*
 * Keeps contractors as Contractor elements in a company XML document and maps them to
 * CustomerModel, filling in defaults for fields that older or sparse entries lack. Collection
 * builds the models lazily from the current document and returns them ordered by Name. Add writes
 * every field, Update rewrites the first element whose ID text matches, and Delete removes the
 * single matching element. All edits stay in memory until SaveChanges writes the document.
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
  public class XmlCustomerRepository : BaseXMLCompanyPath, IRepository<CustomerModel>
    {
        /// <summary>
        /// The two flags default differently when absent: a missing IsCustomer reads as true and a
        /// missing IsSupplier as false, so an entry with neither counts only as a customer.
        /// CategoryID yields null both when the element is missing and when it is empty, which is
        /// how Add and Update store a null category.
        /// </summary>
        public IEnumerable<CustomerModel> Collection
        {
            get
            {
                // Only ID and FullName are required, and a missing one throws during enumeration.
                // Every other text field falls back to an empty string when its element is absent,
                // except Number, which falls back to the ID text: a contractor with ID 12 and no
                // Number element gets Number "12".
                var result = DocumentXML.Root.Elements("Contractor").Select(
                    c => new CustomerModel
                    {
                        Id = int.Parse(c.Element("ID").Value),
                        Name = c.Element("FullName").Value,
                        TaxNumber = c.Descendants("Nip").Any()
                            ? c.Element("Nip").Value
                            : string.Empty,
                        Number = c.Descendants("Number").Any() 
                            ? c.Element("Number").Value
                            : c.Element("ID").Value,
                        City = c.Descendants("City").Any() 
                            ? c.Element("City").Value 
                            : string.Empty,
                        Address = c.Descendants("Street").Any() 
                            ? c.Element("Street").Value
                            : string.Empty,
                        PostCode = c.Descendants("ZipCode").Any() 
                            ? c.Element("ZipCode").Value
                            : string.Empty,                        
                        Phone = c.Descendants("Phone").Any() 
                            ? c.Element("Phone").Value
                            : string.Empty,
                        Mobile = c.Descendants("Mobile").Any() 
                            ? c.Element("Mobile").Value
                            : string.Empty,
                        Country = c.Descendants("Country").Any() 
                            ? c.Element("Country").Value
                            : string.Empty,
                        WWW = c.Descendants("WWW").Any() 
                            ? c.Element("WWW").Value
                            : string.Empty,
                        Email = c.Descendants("Email").Any()
                            ? c.Element("Email").Value
                            : string.Empty,
                        Person = c.Descendants("Person").Any()
                            ? c.Element("Person").Value
                            : string.Empty,
                        State = c.Descendants("State").Any()
                            ? c.Element("State").Value
                            : string.Empty,
                        DeliveryName = c.Descendants("DeliveryName").Any()
                            ? c.Element("DeliveryName").Value
                            : string.Empty,
                        DeliveryAddress = c.Descendants("DeliveryAddress").Any()
                            ? c.Element("DeliveryAddress").Value
                            : string.Empty,
                        IsCustomer = !c.Descendants("IsCustomer").Any() || bool.Parse(c.Element("IsCustomer").Value),
                        IsSupplier = c.Descendants("IsSupplier").Any() && bool.Parse(c.Element("IsSupplier").Value),
                        CategoryId = c.Descendants("CategoryID").Any() && !string.IsNullOrEmpty(c.Element("CategoryID").Value)
                            ? int.Parse(c.Element("CategoryID").Value)
                            : (int?) null
                    });
                // OrderBy is also deferred and sorts with the default culture-sensitive string
                // comparison on each enumeration. Sorting parses every entry first, so one bad
                // entry fails the whole enumeration.
                return result.OrderBy(s => s.Name);
            }
        }

        public XmlCustomerRepository(IPaths paths)
            : base(paths, Settings.Default.CustomersFileName, "Contractor")
        {
            if (!FileExists()) CreateXDocument("Contractors", "contractors list");
        }

        public void Add(CustomerModel customer)
        {
            // The ID element gets the GetLastId value, and the same value is assigned to
            // customer.Id so the caller sees it. A null CategoryId produces an empty CategoryID
            // element, which Collection reads back as null.
            DocumentXML.Root.Add(new XElement("Contractor",
                new XElement("ID", customer.Id = GetLastId),
                new XElement("FullName", customer.Name),
                new XElement("Nip", customer.TaxNumber),
                new XElement("Number", customer.Number),
                new XElement("City", customer.City),
                new XElement("Street", customer.Address),
                new XElement("ZipCode", customer.PostCode),
                new XElement("Country", customer.Country),
                new XElement("Phone", customer.Phone),
                new XElement("Mobile", customer.Mobile),
                new XElement("WWW", customer.WWW),
                new XElement("Email", customer.Email),
                new XElement("Person", customer.Person),
                new XElement("State", customer.State),
                new XElement("DeliveryName", customer.DeliveryName),
                new XElement("DeliveryAddress", customer.DeliveryAddress),
                new XElement("IsSupplier", customer.IsSupplier),
                new XElement("IsCustomer", customer.IsCustomer),
                new XElement("CategoryID", customer.CategoryId)));
        }

        public void Update(CustomerModel customer)
        {
            // If no ID matches, the document is left unchanged without error; with duplicate IDs
            // only the first element is touched.
            var contractor = DocumentXML.Root.Elements("Contractor").Where(e => e.Element("ID").Value == customer.Id.ToString());

            if (contractor.Any())
            {
                var element = contractor.First();
                UpdateElement(element, "FullName", customer.Name);
                UpdateElement(element, "Nip", customer.TaxNumber);                
                UpdateElement(element, "Number", customer.Number);
                UpdateElement(element, "City", customer.City);
                UpdateElement(element, "Street", customer.Address);
                UpdateElement(element, "ZipCode", customer.PostCode);
                UpdateElement(element, "Phone", customer.Phone);
                UpdateElement(element, "Mobile", customer.Mobile);
                UpdateElement(element, "Country", customer.Country);
                UpdateElement(element, "WWW", customer.WWW);
                UpdateElement(element, "Email", customer.Email);
                UpdateElement(element, "Person", customer.Person);
                UpdateElement(element, "State", customer.State);
                UpdateElement(element, "DeliveryName", customer.DeliveryName);
                UpdateElement(element, "DeliveryAddress", customer.DeliveryAddress);
                UpdateElement(element, "IsCustomer", customer.IsCustomer);
                UpdateElement(element, "IsSupplier", customer.IsSupplier);

                // A null category is written as an empty string, not null, because SetElementValue
                // with null would remove the child. Keeping the element empty lets Collection read
                // it back as null. The else branch adds the child to entries created without it.
                if (element.Descendants("CategoryID").Any())
                {
                    element.SetElementValue("CategoryID", customer.CategoryId != null ? customer.CategoryId.ToString() : string.Empty);
                }
                else
                {
                    element.Add(new XElement("CategoryID", customer.CategoryId != null ? customer.CategoryId.ToString() : string.Empty));
                }
            }
        }

        public void Delete(CustomerModel contractor)
        {
            // Single over all descendants throws InvalidOperationException when no Contractor, or
            // more than one, has this ID. Deleting an unknown contractor therefore fails, while
            // Update ignores one.
            var element = DocumentXML.Descendants("Contractor").Single(c => c.Element("ID").Value == contractor.Id.ToString());
            element.Remove();
        }

        public void SaveChanges()
        {
            SaveDocument();
        }
    }
}
