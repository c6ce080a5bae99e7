/*
 * Keeps companies and their bank accounts in a file in the application folder, with one Company
 * element per company and BankAccount children under it. When the incoming model is the default,
 * Add and Update first clear every existing Default flag through ChangeDefault. Company IDs come
 * from GetLastId, while bank account IDs are numbered separately within each company. Changes stay
 * in the cached document until SaveChanges runs, or until a bank account method is called with
 * save set.
 */
using System.Collections.Generic;
using System.Linq;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using System.Xml.Linq;
using System;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlBusinessRepository : BaseXMLAppPath, IBusinessRepository<BusinessModel>, IRepository<BusinessModel>
    {
        /// <summary>
        /// Default is optional and reads as false when it is absent. IBAN falls back to an empty
        /// string. Every other field is required, and each account takes BusinessId from its parent
        /// company's ID.
        /// </summary>
        public IEnumerable<BusinessModel> Collection => DocumentXML.Root
               .Elements(elementName)
               .Select(c => new BusinessModel
               {
                   Id = int.Parse(c.Element("ID").Value),
                   Name = c.Element("Name").Value,
                   IsDefault = c.Descendants("Default").Any() && bool.Parse(c.Element("Default").Value),
                   BankAccounts = c.Elements("BankAccount")
                        .Select(s => new BankAccountModel
                        {
                            Id = int.Parse(s.Element("ID").Value),
                            BusinessId = int.Parse(c.Element("ID").Value),
                            AccountNumber = s.Element("AccountNumber").Value,
                            BankName = s.Element("BankName").Value,
                            IBAN = s.Descendants("IBAN").Any() ? s.Element("IBAN").Value : string.Empty,
                            AccountName = s.Element("Name").Value,
                            SortCode = s.Element("SortCode").Value,
                            IsDefault = bool.Parse(s.Element("IsDefault").Value)
                        }).ToList()
               });

        public XmlBusinessRepository(IPaths paths) : base(paths, Domain.Properties.Settings.Default.CompanyDataFileName, "Company")
        {
            if (!FileExists())
            {
                // The comment embeds today's date as a DateTime.ToBinary value.
                CreateXDocument("CompanyData", $"Point {DateTime.Today.ToBinary()}");
            }
        }

        public void Add(BusinessModel business)
        {
            if (business.IsDefault)
            {
                ChangeDefault();
            }
            // The new ID is written back to the model. If the last company has ID 3, the new one
            // gets 4.
            XElement element = new XElement("Company",
                                    new XElement("ID", business.Id = GetLastId),
                                    new XElement("Name", business.Name),
                                    new XElement("Default", business.IsDefault));
            DocumentXML.Root.Add(element);
        }

        public void Delete(BusinessModel business)
        {
            // Single throws unless exactly one company has this ID. The company folder is deleted
            // at once, while the element removal waits for SaveChanges.
            DocumentXML.Descendants("Company").Single(c => c.Element("ID").Value == business.Id.ToString()).Remove();
            paths.DeleteCompanyFolder(business.Id.ToString());
        }

        public void Update(BusinessModel business)
        {
            // This also clears this company's own flag. UpdateElement below sets it again from the
            // model.
            if (business.IsDefault)
            {
                ChangeDefault();
            }

            XElement element = DocumentXML.Root
               .Elements("Company")
               .Single(c => c.Element("ID").Value == business.Id.ToString());

            UpdateElement(element, "Name", business.Name);
            UpdateElement(element, "Default", business.IsDefault);

        }

        /// <summary>
        /// With save set, the document is written right after the account is added.
        /// </summary>
        public void AddBankAccount(BankAccountModel bankAccount, bool save = false)
        {
            int bankAccountId = 0;
            var businessElement = DocumentXML.Root
                .Elements("Company")
                .Single(c => c.Element("ID").Value == bankAccount.BusinessId.ToString());

            // Picks the highest numeric ID, not the last one: accounts 1, 5, 3 give the new
            // account ID 6, and no accounts give 1. The ID is written back to the model.
            var lastItemElement = businessElement
                .Descendants("BankAccount")
                .OrderByDescending(x => Convert.ToInt32(x.Element("ID").Value))
                .FirstOrDefault();

            if (lastItemElement != null)
            {
                bankAccountId = Convert.ToInt32(lastItemElement.Element("ID").Value);
            }

            businessElement.Add(
                new XElement("BankAccount",
                    new XElement("ID", bankAccount.Id = ++bankAccountId),
                    new XElement("Name", bankAccount.AccountName),
                    new XElement("BankName", bankAccount.BankName),
                    new XElement("SortCode", bankAccount.SortCode),
                    new XElement("AccountNumber", bankAccount.AccountNumber),
                    new XElement("IBAN", bankAccount.IBAN),
                    new XElement("IsDefault", bankAccount.IsDefault)
                ));

            if (save)
                SaveChanges();
        }

        public void RemoveBankAccount(BankAccountModel bankAccount, bool save = false)
        {
            // Removes every account under the company that has the matching ID. Single throws if
            // the company is missing or appears more than once.
            XElement element = DocumentXML.Root.Elements("Company").Single(c => c.Element("ID").Value == bankAccount.BusinessId.ToString());
            element.Descendants("BankAccount")
                .Where(x => x.Element("ID").Value == bankAccount.Id.ToString()).Remove();

            if (save)
                SaveChanges();

        }
        public void UpdateBankAccount(BankAccountModel bankAccount, bool save = false)
        {
            var businessElement = DocumentXML.Root
              .Elements("Company")
              .Single(c => c.Element("ID").Value == bankAccount.BusinessId.ToString());

            var bankAccountElement = businessElement
                .Elements("BankAccount")
                .Where(s => s.Element("ID").Value == bankAccount.Id.ToString())
                .SingleOrDefault();

            // An unknown account ID changes nothing, but save still writes the document.
            if (bankAccountElement != null)
            {
                UpdateElement(bankAccountElement, "Name", bankAccount.AccountName);
                UpdateElement(bankAccountElement, "BankName", bankAccount.BankName);
                UpdateElement(bankAccountElement, "SortCode", bankAccount.SortCode);
                UpdateElement(bankAccountElement, "AccountNumber", bankAccount.AccountNumber);
                UpdateElement(bankAccountElement, "IBAN", bankAccount.IBAN);
                UpdateElement(bankAccountElement, "IsDefault", bankAccount.IsDefault);
            }
            if (save)
                SaveChanges();
        }
        /// <summary>
        /// Sets Default to false in the XML of every company currently read as default. Clearing
        /// item.IsDefault only changes the projected model. Nothing is saved here.
        /// </summary>
        public void ChangeDefault()
        {
            foreach (var item in Collection.Where(s => s.IsDefault))
            {
                item.IsDefault = false;
                XElement element = DocumentXML.Root
                          .Elements("Company")
                          .Single(c => c.Element("ID").Value == item.Id.ToString());

                UpdateElement(element, "Default", false);

            }
        }

        /// <summary>
        /// Writes the cached document, including edits from Add, Update, Delete and ChangeDefault
        /// that were made without a save.
        /// </summary>
        public void SaveChanges()
        {
            SaveDocument();
        }

    }
}
