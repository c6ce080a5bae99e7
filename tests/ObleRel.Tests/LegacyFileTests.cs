/*
 * Tests that the stores take over files written under older file names and element names. Each
 * test writes an old-format file into the company folder and reads it through a store. It then
 * adds a record and saves. The checks are that the old file is gone, that the new file uses the
 * new element names, and that a fresh read returns both records, with the new Id following the old
 * ones.
 */
using System;
using System.IO;
using System.Linq;
using ObleRel.Data.Model;
using Xunit;

namespace ObleRel.Tests
{
    /// <summary>
    /// Files of an older version under their old names and element names are taken over.
    /// </summary>
    public class LegacyFileTests : StoreTest
    {
        [Fact]
        public void LegacyDocumentFileBecomesTheSalesFile()
        {
            // The old element names differ: Amount is read into TotalDue and ContractorID stands
            // where the customer goes, while IssueDate and DueDate are read day first.
            File.WriteAllText(CompanyFile("Document.xml"),
                "<Documents><Document><ID>1</ID><TypeID>1</TypeID><UserID /><ContractorID>2</ContractorID><Number>FV 1</Number>"
                + "<Amount>10.5</Amount><IssueDate>03/04/2020</IssueDate><DueDate>17/04/2020</DueDate><Paid>false</Paid></Document></Documents>");
            var sales = repositories.SaleRepository;
            var old = sales.Collection.Single();
            // SalesmanId has no old counterpart and stays null.
            Assert.Equal(("FV 1", 10.5m, new DateTime(2020, 4, 3), (int?)null), (old.Number, old.TotalDue, old.SaleDate, old.SalesmanId));

            var sale = new SaleModel { TypeId = 1, CustomerId = 2, Number = "FV 2", SaleDate = DateTime.Today, DueDate = DateTime.Today };
            sales.Add(sale);
            sales.SaveChanges();
            // The new sale gets Id 2, one above the legacy record's ID 1.
            Assert.Equal(2, sale.Id);
            // Saving removes the old file and writes Sales.xml without any Document element.
            Assert.False(File.Exists(CompanyFile("Document.xml")));
            Assert.DoesNotContain("<Document>", File.ReadAllText(CompanyFile("Sales.xml")));
            // A fresh set of stores reads both sales back, the old record first.
            Assert.Equal(new[] { "FV 1", "FV 2" }, NewRepositories().SaleRepository.Collection.Select(s => s.Number));
        }

        [Fact]
        public void LegacyDocumentItemsFileBecomesTheSaleItemsFile()
        {
            // An old item holds Amount rather than a unit price and has no TaxRate2ID, Discount or
            // product name.
            File.WriteAllText(CompanyFile("DocumentItems.xml"),
                "<DocumentItems><DocumentItem><ID>1</ID><DocumentID>1</DocumentID><ProductID>4</ProductID><Amount>2.5</Amount><Quantity>2</Quantity>"
                + "<TaxRateID>1</TaxRateID><NetAmount>5</NetAmount><GrossAmount>5</GrossAmount><TaxAmount>0</TaxAmount></DocumentItem></DocumentItems>");
            var items = repositories.SaleDetailRepository;
            var old = items.Collection.Single();
            // Amount maps to UnitPrice, the missing TaxRate2ID reads as 1, the missing Discount as
            // null and the product name as empty.
            Assert.Equal((4, 2.5m, 1, (decimal?)null, ""), (old.ProductId, old.UnitPrice, old.TaxRate2Id, old.Discount, old.ProductName));
            Assert.Equal((0m, 0m), (old.Tax2Amount, old.Tax3Amount));

            items.Add(new SaleDetailModel { SaleId = 1, ProductId = 5, TaxRateId = 1 });
            items.SaveChanges();
            // After the save the old items file is gone, and the ids run 1 for the old item and
            // then 2 for the new one.
            Assert.False(File.Exists(CompanyFile("DocumentItems.xml")));
            Assert.Equal(new[] { 1, 2 }, NewRepositories().SaleDetailRepository.Collection.Select(i => i.Id));
        }
    }
}
