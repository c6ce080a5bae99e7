/*
 * Stores user accounts and their permission flags in an XML file, as User elements under a Users
 * root, behind the repository interface. The constructor makes sure the file exists. Collection
 * reads every User element into a UserModel, while Add, Update and Delete edit the DocumentXML
 * provided by the base class. In this class, only the two SaveChanges calls pass that document on
 * for writing, so edits should be followed by SaveChanges(). Element names must match exactly
 * between reading and writing, including the spellings HasAccesToReports and
 * HasAccessToCateogories.
 */
namespace ObleRel.Domain.XmlRepository
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using ObleRel.Data;
    using ObleRel.Data.Model;
    using ObleRel.Shared;
    using ObleRel.Shared.Helper;
    using Properties;

    /// <summary>
    /// The base class receives the users file name from settings and the element name User. This
    /// class builds on its DocumentXML, FileExists, SaveChanges and GetLastId members.
    /// </summary>
    public class XmlUserRepository : BaseXMLUsersPath, IRepository<UserModel>
    {
        public XmlUserRepository(IPaths paths, ICryptograpy cryptography) : 
            base(paths, cryptography, Settings.Default.UsersFileName, "User")
        {
            // When there is no users file, one is created with an empty Users root, which is the
            // root that Collection reads and Add appends to. An existing file is left untouched,
            // whatever it holds.
            if (!FileExists())
            {
                var xmlDocument = new XDocument(
                    new XDeclaration("1.0", "utf-8", "yes"),
                    new XComment("users list"),
                    new XElement("Users"));

                // Written to disk at once, so the file exists before any read goes through
                // DocumentXML; the recorded write time is cleared so that first read loads it.
                SaveChanges(xmlDocument);
                lastWriteTime = System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// The query is deferred. DocumentXML.Root is taken when the property is read, but User
        /// elements are parsed only when the result is enumerated, so a record that fails to parse
        /// throws at that point. Each enumeration builds new UserModel objects, and changing them
        /// leaves the XML as it is until Update is called.
        /// </summary>
        public IEnumerable<UserModel> Collection =>
            from userInfo in DocumentXML.Root.Elements("User")
            select new UserModel
            {
                // ID, Name, Password, FirstName, LastName and IsAdministrator are required. If one
                // is missing, Element returns null and reading Value throws a
                // NullReferenceException. A non-numeric ID or a non-boolean IsAdministrator throws
                // a FormatException.
                Id=int.Parse(userInfo.Element("ID").Value),
                Name=userInfo.Element("Name").Value,
                Password=userInfo.Element("Password").Value,
                FirstName=userInfo.Element("FirstName").Value,
                LastName=userInfo.Element("LastName").Value,
                IsAdministrator= bool.Parse( userInfo.Element("IsAdministrator").Value),
                HasAccessToProducts= !userInfo.Descendants("HasAccessToProducts").Any() || bool.Parse( userInfo.Element("HasAccessToProducts").Value),
                HasAccesToReports= !userInfo.Descendants("HasAccesToReports").Any() || bool.Parse( userInfo.Element("HasAccesToReports").Value),
                HasAccessToCateogories= !userInfo.Descendants("HasAccessToCateogories").Any() || bool.Parse(userInfo.Element("HasAccessToCateogories").Value),
                HasAccessToCustomers= !userInfo.Descendants("HasAccessToCustomers").Any() || bool.Parse( userInfo.Element("HasAccessToCustomers").Value),
                HasAccessToPurchases= !userInfo.Descendants("HasAccessToPurchases").Any() || bool.Parse( userInfo.Element("HasAccessToPurchases").Value),
                HasAccessToExpenses= !userInfo.Descendants("HasAccessToExpenses").Any() || bool.Parse( userInfo.Element("HasAccessToExpenses").Value),
                CanAddProducts= !userInfo.Descendants("CanAddProducts").Any() || bool.Parse( userInfo.Element("CanAddProducts").Value),
                CanDeleteProducts= !userInfo.Descendants("CanDeleteProducts").Any() || bool.Parse( userInfo.Element("CanDeleteProducts").Value),
                CanDeleteInvoices= !userInfo.Descendants("CanDeleteInvoices").Any() || bool.Parse( userInfo.Element("CanDeleteInvoices").Value),
                CanEditProducts= !userInfo.Descendants("CanEditProducts").Any() || bool.Parse( userInfo.Element("CanEditProducts").Value),
                CanIssueInvoice= !userInfo.Descendants("CanIssueInvoice").Any() || bool.Parse(userInfo.Element("CanIssueInvoice").Value),
                CanEditInvoice= !userInfo.Descendants("CanEditInvoice").Any() || bool.Parse(userInfo.Element("CanEditInvoice").Value),
                CanIssueQuotation= !userInfo.Descendants("CanIssueQuotation").Any() || bool.Parse(userInfo.Element("CanIssueQuotation").Value),
                CanIssueProforma= !userInfo.Descendants("CanIssueProforma").Any() || bool.Parse(userInfo.Element("CanIssueProforma").Value),
                CanIssueCreditInvoice= !userInfo.Descendants("CanIssueCreditInvoice").Any() || bool.Parse(userInfo.Element("CanIssueCreditInvoice").Value),
                CanIssueReturnInvoice= !userInfo.Descendants("CanIssueReturnInvoice").Any() || bool.Parse(userInfo.Element("CanIssueReturnInvoice").Value),
                CanIssuePurchaseInvoice= !userInfo.Descendants("CanIssuePurchaseInvoice").Any() || bool.Parse(userInfo.Element("CanIssuePurchaseInvoice").Value),
                CanIssueReceipt= !userInfo.Descendants("CanIssueReceipt").Any() || bool.Parse(userInfo.Element("CanIssueReceipt").Value),
                CanDeletePurchaseInvoice= !userInfo.Descendants("CanDeletePurchaseInvoice").Any() || bool.Parse(userInfo.Element("CanDeletePurchaseInvoice").Value),
            };

        /// <summary>
        /// The user's Id is overwritten with GetLastId before it is written, so the caller's object
        /// holds the stored id after the call. Booleans are written by XElement as true or false,
        /// which bool.Parse in Collection reads back. The child order mirrors Collection, though
        /// reading is by element name, not position.
        /// </summary>
        public void Add(UserModel user)
        {
            DocumentXML.Root.Add(
                    new XElement("User",
                        new XElement("ID", user.Id = GetLastId),
                        new XElement("Name", user.Name),
                        new XElement("Password", user.Password),
                        new XElement("FirstName", user.FirstName),
                        new XElement("LastName", user.LastName),
                        new XElement("IsAdministrator", user.IsAdministrator),
                        new XElement("HasAccessToProducts", user.HasAccessToProducts),
                        new XElement("HasAccesToReports", user.HasAccesToReports),
                        new XElement("HasAccessToCateogories", user.HasAccessToCateogories),
                        new XElement("HasAccessToCustomers", user.HasAccessToCustomers),
                        new XElement("HasAccessToPurchases", user.HasAccessToPurchases),
                        new XElement("HasAccessToExpenses", user.HasAccessToExpenses),
                        new XElement("CanAddProducts", user.CanAddProducts),
                        new XElement("CanDeleteProducts", user.CanDeleteProducts),
                        new XElement("CanDeleteInvoices", user.CanDeleteInvoices),
                        new XElement("CanEditProducts", user.CanEditProducts),
                        new XElement("CanIssueInvoice", user.CanIssueInvoice),
                        new XElement("CanEditInvoice", user.CanEditInvoice),
                        new XElement("CanIssueQuotation", user.CanIssueQuotation),
                        new XElement("CanIssueProforma", user.CanIssueProforma),
                        new XElement("CanIssueCreditInvoice", user.CanIssueCreditInvoice),
                        new XElement("CanIssueReturnInvoice", user.CanIssueReturnInvoice),
                        new XElement("CanIssuePurchaseInvoice", user.CanIssuePurchaseInvoice),
                        new XElement("CanIssueReceipt", user.CanIssueReceipt),
                        new XElement("CanDeletePurchaseInvoice", user.CanDeletePurchaseInvoice)));
        }

        public void Update(UserModel user)
        {
            // Matches by comparing the ID text with user.Id as a string. An ID stored as 007 reads
            // as 7 through int.Parse in Collection, but 7.ToString() gives "7", which does not
            // equal "007", so that record would not be found here.
            var xl = from tag in DocumentXML.Root.Elements("User")
                     where tag.Element("ID").Value == user.Id.ToString()
                     select tag;

            // When no User has this id, the call changes nothing and raises no error. When several
            // match, only the first is changed.
            if (xl.Any())
            {
                XElement itemToUpdate = xl.First();
                UpdateElement(itemToUpdate, "Name", user.Name);
                UpdateElement(itemToUpdate, "Password", user.Password);
                UpdateElement(itemToUpdate, "FirstName", user.FirstName);
                UpdateElement(itemToUpdate, "LastName", user.LastName);
                // SetElementValue replaces the child's value, or adds the child when the record
                // lacks it, so a record stored without this flag gains it on update.
                itemToUpdate.SetElementValue("IsAdministrator",user.IsAdministrator);
                itemToUpdate.SetElementValue("HasAccessToProducts",user.HasAccessToProducts);
                itemToUpdate.SetElementValue("HasAccesToReports",user.HasAccesToReports);
                itemToUpdate.SetElementValue("HasAccessToCateogories",user.HasAccessToCateogories);
                itemToUpdate.SetElementValue("HasAccessToCustomers",user.HasAccessToCustomers);
                UpdateElement(itemToUpdate, "HasAccessToPurchases", user.HasAccessToPurchases);
                UpdateElement(itemToUpdate, "HasAccessToExpenses", user.HasAccessToExpenses);
                itemToUpdate.SetElementValue("CanAddProducts",user.CanAddProducts);
                itemToUpdate.SetElementValue("CanDeleteProducts",user.CanDeleteProducts);
                itemToUpdate.SetElementValue("CanDeleteInvoices",user.CanDeleteInvoices);
                itemToUpdate.SetElementValue("CanEditProducts",user.CanEditProducts);
                itemToUpdate.SetElementValue("CanIssueInvoice", user.CanIssueInvoice);
                UpdateElement(itemToUpdate, "CanEditInvoice", user.CanEditInvoice);
                itemToUpdate.SetElementValue("CanIssueQuotation", user.CanIssueQuotation);
                itemToUpdate.SetElementValue("CanIssueProforma", user.CanIssueProforma);
                itemToUpdate.SetElementValue("CanIssueCreditInvoice", user.CanIssueCreditInvoice);
                UpdateElement(itemToUpdate, "CanIssueReturnInvoice", user.CanIssueReturnInvoice);
                UpdateElement(itemToUpdate, "CanIssuePurchaseInvoice", user.CanIssuePurchaseInvoice);
                UpdateElement(itemToUpdate, "CanIssueReceipt", user.CanIssueReceipt);
                UpdateElement(itemToUpdate, "CanDeletePurchaseInvoice", user.CanDeletePurchaseInvoice);
            }
        }

        /// <summary>
        /// Single throws an InvalidOperationException when no User has this id or when more than
        /// one does, whereas Update quietly skips a missing id. Descendants searches the whole
        /// document rather than only the direct children of the root.
        /// </summary>
        public void Delete(UserModel user) =>
            DocumentXML.Descendants("User")
                .Single(c => c.Element("ID").Value == user.Id.ToString()).Remove();

        /// <summary>
        /// Add, Update and Delete work on DocumentXML, and calling this afterwards hands that same
        /// document to the base overload for writing.
        /// </summary>
        public void SaveChanges() => SaveChanges(DocumentXML);
    }
}
