/*
 * Tests every store of the XML data layer through the facade from the StoreTest base. Each test
 * changes records in memory, calls SaveChanges and then reads the files back through a separate
 * set of stores from NewRepositories, so the assertions check what reached disk. Add gives a
 * record the next Id above those already present, for example 4 after the seeded products 1 to 3.
 * Several tests also write old-format files with File.WriteAllText to check how missing or empty
 * elements are read. The last test checks that a store rereads its file after another writer has
 * saved to it.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Domain.XmlRepository;
using Xunit;

namespace ObleRel.Tests
{
    /// <summary>
    /// Each test expects the stores to start empty, apart from the seeded products and tax rate.
    /// </summary>
    public class RepositoryTests : StoreTest
    {
        [Fact]
        public void FacadeHandsOutOneWorkingStorePerKind()
        {
            // Reflecting over every IRepository property means a store added to the interface is
            // covered without changing this test.
            foreach (var property in typeof(IRepository).GetProperties())
            {
                var store = property.GetValue(repositories);
                // Repeated reads must return the same instance; if a new store were built on each
                // read, changes made through one instance would not be seen through the next
                // before a save.
                Assert.Same(store, property.GetValue(repositories));
                // Collection is read by reflection because the store type differs per kind, and
                // enumerating it shows that each store can be read from a fresh folder without
                // throwing.
                var collection = (IEnumerable)store.GetType().GetProperty("Collection").GetValue(store);
                Assert.NotNull(collection.Cast<object>().ToList());
            }
        }

        [Fact]
        public void CustomersAreAddedUpdatedDeletedAndListedByName()
        {
            var customers = repositories.CustomerRepository;
            var zed = new CustomerModel { Name = "Zed Ltd", City = "Leeds", IsCustomer = true };
            var abe = new CustomerModel { Name = "Abe & Co", IsSupplier = true, CategoryId = 4 };
            customers.Add(zed);
            customers.Add(abe);
            // Ids are assigned by Add, before any save: 1 and 2 in an empty store.
            Assert.Equal((1, 2), (zed.Id, abe.Id));
            zed.City = "York";
            // The record is changed in place and then passed to Update, which is how these tests
            // hand in every edit.
            customers.Update(zed);
            customers.SaveChanges();

            // The fresh read lists the customers by Name, so the customer added second comes
            // first.
            var stored = NewRepositories().CustomerRepository.Collection.ToList();
            Assert.Equal(new[] { "Abe & Co", "Zed Ltd" }, stored.Select(c => c.Name));
            // The supplier entry keeps its CategoryId and its flags; the entry added without a
            // category reads back with a null CategoryId.
            Assert.Equal((4, true, false), (stored[0].CategoryId.Value, stored[0].IsSupplier, stored[0].IsCustomer));
            Assert.Equal(("York", (int?)null), (stored[1].City, stored[1].CategoryId));

            // The deletion reaches the file only at the SaveChanges that follows.
            customers.Delete(abe);
            customers.SaveChanges();
            Assert.Equal(new[] { "Zed Ltd" }, NewRepositories().CustomerRepository.Collection.Select(c => c.Name));
        }

        [Fact]
        public void ProductsAreSeededAndKeepEmptyPricesNull()
        {
            var products = repositories.ProductRepository;
            // A new product store holds three seeded products with Ids 1 to 3.
            Assert.Equal(new[] { (1, "Discount"), (2, "Shipping"), (3, "Stamp Duty") }, products.Collection.Select(p => (p.Id, p.Name)));

            // A Price1 of 0 is a real price, not a missing one; Price3 and Price4 are left null.
            var bolt = new ProductModel { Name = "Bolt", TypeId = 1, TaxRateId = 1, TaxRate2Id = 1, TaxRate3Id = 1, Price1 = 0m, Price2 = 2.5m, Stock = 7m };
            products.Add(bolt);
            // The first Id after the seeds is 4.
            Assert.Equal(4, bolt.Id);
            bolt.Name = "Hex bolt";
            // Both values are cleared before Update, but they read back differently below: the
            // price becomes null while the stock keeps 7.
            bolt.Price2 = null;
            bolt.Stock = null;
            products.Update(bolt);
            products.SaveChanges();

            var stored = NewRepositories().ProductRepository.Collection.Single(p => p.Id == 4);
            Assert.Equal("Hex bolt", stored.Name);
            // The 0 price survives the reload and is not read back as null.
            Assert.Equal(0m, stored.Price1);
            Assert.Null(stored.Price2);
            Assert.Null(stored.Price4);
            // Stock reads back 7 although Update was given null.
            Assert.Equal(7m, stored.Stock);

            products.Delete(bolt);
            products.SaveChanges();
            // Deleting the added product leaves only the three seeds.
            Assert.Equal(3, NewRepositories().ProductRepository.Collection.Count());

            // Update turns a null Name into an empty string in the collection at once, with no
            // save.
            var discount = products.Collection.First();
            discount.Name = null;
            products.Update(discount);
            Assert.Equal("", products.Collection.First().Name);
        }

        [Fact]
        public void ProductStoredWithSecondaryTaxRateZeroReadsOne()
        {
            // TaxRate2Id and TaxRate3Id are left at their default of 0.
            repositories.ProductRepository.Add(new ProductModel { Name = "Nut", TypeId = 1, TaxRateId = 1 });
            repositories.ProductRepository.SaveChanges();
            // The 0 is written to the file unchanged.
            Assert.Contains("<TaxRate2ID>0</TaxRate2ID>", File.ReadAllText(CompanyFile("Products.xml")));

            var stored = NewRepositories().ProductRepository.Collection.Single(p => p.Name == "Nut");
            // Both secondary rates read back as 1, so code must not rely on a 0 surviving a
            // reload.
            Assert.Equal((1, 1), (stored.TaxRate2Id, stored.TaxRate3Id));
        }

        [Fact]
        public void CategoriesReadAMissingTypeIdAsOne()
        {
            // An old-format category with no TypeID or ShortName element.
            File.WriteAllText(CompanyFile("Categories.xml"), "<Categories><Category><ID>1</ID><Name>Old</Name></Category></Categories>");
            var categories = repositories.CategoryRepository;
            var old = categories.Collection.Single();
            // The missing TypeID reads as 1 and the missing ShortName as an empty string.
            Assert.Equal((1, "Old", ""), (old.TypeId, old.Name, old.ShortName));

            var tools = new CategoryModel { TypeId = 2, Name = "Tools", ShortName = "T" };
            // The new category gets Id 2, the next after the file's ID 1.
            categories.Add(tools);
            old.Name = "Older";
            categories.Update(old);
            tools.Name = null;
            categories.Update(tools);
            // Update has already turned the null Name into an empty string.
            Assert.Equal("", categories.Collection.Last().Name);
            // The new category is added and deleted before any save, so only the renamed old
            // category reaches the file; the deleted object still keeps Id 2.
            categories.Delete(tools);
            categories.SaveChanges();
            Assert.Equal(new[] { "Older" }, NewRepositories().CategoryRepository.Collection.Select(c => c.Name));
            Assert.Equal(2, tools.Id);
        }

        [Fact]
        public void TaxRatesStartWithNotApplicable()
        {
            var taxRates = repositories.TaxRateRepository;
            // A new tax-rate store holds one rate: Id 1, named N/A, at rate 0 and active.
            var notApplicable = taxRates.Collection.Single();
            Assert.Equal((1, "N/A", 0m, true), (notApplicable.Id, notApplicable.Name, notApplicable.Rate, notApplicable.IsActive));

            var vat = new TaxRateModel { Name = "VAT", Rate = 20m, IsActive = true };
            taxRates.Add(vat);
            vat.Rate = 23m;
            vat.IsActive = false;
            taxRates.Update(vat);
            // The rate of 23 and the inactive flag set before Update are what gets saved, and the
            // new rate has Id 2.
            taxRates.SaveChanges();
            var stored = NewRepositories().TaxRateRepository.Collection.Last();
            Assert.Equal((2, 23m, false), (stored.Id, stored.Rate, stored.IsActive));

            vat.Name = null;
            taxRates.Update(vat);
            // A null Name becomes empty on Update, as in the other stores.
            Assert.Equal("", taxRates.Collection.Last().Name);
            taxRates.Delete(vat);
            // After the delete only the seeded N/A rate is left in the collection.
            Assert.Single(taxRates.Collection);
        }

        [Fact]
        public void PaymentMethodsKeepOneDefaultWhenAddingOrUpdating()
        {
            var methods = repositories.PaymentMethodRepository;
            var cash = new PaymentMethodModel { Name = "Cash", IsDefault = true };
            var card = new PaymentMethodModel { Name = "Card" };
            methods.Add(cash);
            methods.Add(card);
            var transfer = new PaymentMethodModel { Name = "Transfer", IsDefault = true };
            // Adding a third method as default clears the default on the first, so at most one
            // method stays default.
            methods.Add(transfer);
            // Only the last method added is still default.
            Assert.Equal(new[] { false, false, true }, methods.Collection.Select(m => m.IsDefault));

            card.Name = "Debit card";
            card.IsDefault = true;
            // Updating the second method with IsDefault set moves the default from the third
            // method to it.
            methods.Update(card);
            Assert.Equal(new[] { false, true, false }, methods.Collection.Select(m => m.IsDefault));
            transfer.Name = null;
            transfer.IsDefault = false;
            methods.Update(transfer);
            Assert.Equal("", methods.Collection.Last().Name);
            // Both the old default and the third method are removed, so only the second method, Id
            // 2, is saved.
            methods.Delete(transfer);
            methods.Delete(cash);
            methods.SaveChanges();
            var stored = NewRepositories().PaymentMethodRepository.Collection.Single();
            Assert.Equal((2, "Debit card", true), (stored.Id, stored.Name, stored.IsDefault));

            // An older file that uses Payment elements and has no IsDefault element.
            File.WriteAllText(CompanyFile("PaymentMethods.xml"), "<PaymentMethods><Payment><ID>1</ID><Name>Old</Name></Payment></PaymentMethods>");
            var legacy = NewRepositories().PaymentMethodRepository;
            legacy.Add(new PaymentMethodModel { Name = "New", IsDefault = true });
            // Afterwards the old record is not default and the added one is.
            Assert.Equal(new[] { false, true }, legacy.Collection.Select(m => m.IsDefault));
        }

        [Fact]
        public void SalesmenAreAddedUpdatedDeletedAndListed()
        {
            var salesmen = repositories.SalesmanRepository;
            var ann = new SalesmanModel { Name = "Ann", IsActive = true };
            var bob = new SalesmanModel { Name = "Bob", IsActive = true };
            salesmen.Add(ann);
            salesmen.Add(bob);
            bob.IsActive = false;
            salesmen.Update(bob);
            ann.Name = null;
            salesmen.Update(ann);
            // The first salesman is first in the collection, and its null Name is held as empty.
            Assert.Equal("", salesmen.Collection.First().Name);
            salesmen.Delete(ann);
            salesmen.SaveChanges();
            // The second salesman keeps Id 2 and its inactive flag after the first, Id 1, is
            // deleted.
            var stored = NewRepositories().SalesmanRepository.Collection.Single();
            Assert.Equal((2, "Bob", false), (stored.Id, stored.Name, stored.IsActive));
        }

        [Fact]
        public void SalesKeepOptionalFields()
        {
            var sales = repositories.SaleRepository;
            var invoice = new SaleModel { TypeId = 1, CustomerId = 5, Number = "INV/1", Total = 12.30m, TotalDue = 12.30m, SaleDate = new DateTime(2026, 4, 3), DueDate = new DateTime(2026, 4, 17), Message = "Thanks", CustomDate = new DateTime(2026, 5, 1) };
            var quote = new SaleModel { TypeId = 2, CustomerId = 5, Number = "Q/1", SaleDate = new DateTime(2026, 4, 1), DueDate = new DateTime(2026, 4, 1) };
            // The quote is added first and gets Id 1; the invoice gets Id 2.
            sales.Add(quote);
            sales.Add(invoice);
            // The quote's Id is only known after Add, so ParentId is set afterwards and sent in
            // through Update.
            invoice.ParentId = quote.Id;
            invoice.SalesmanId = 3;
            invoice.Paid = true;
            sales.Update(invoice);
            quote.Number = null;
            sales.Update(quote);
            // Update turned the quote's null Number into an empty string.
            Assert.Equal("", sales.Collection.First().Number);
            // Deleting the quote leaves the invoice's ParentId of 1 in place, as the check below
            // shows.
            sales.Delete(quote);
            sales.SaveChanges();

            var stored = NewRepositories().SaleRepository.Collection.Single();
            // Paid, SalesmanId and ParentId come from the Update; PaymentMethodId was never set
            // and reads back null.
            Assert.Equal((2, 1, 3, (int?)null, "INV/1", 12.30m, true), (stored.Id, stored.ParentId.Value, stored.SalesmanId.Value, stored.PaymentMethodId, stored.Number, stored.Total, stored.Paid));
            Assert.Equal((new DateTime(2026, 4, 3), new DateTime(2026, 4, 17), new DateTime(2026, 5, 1)), (stored.SaleDate, stored.DueDate, stored.CustomDate.Value));
            // PurchaseOrder was never set and reads back null, unlike a Number that Update turned
            // to empty.
            Assert.Equal(("Thanks", null), (stored.Message, stored.PurchaseOrder));
        }

        [Fact]
        public void SaleItemsAreAddedUpdatedAndDeleted()
        {
            var items = repositories.SaleDetailRepository;
            // Only sale lines carry a Cost; this one is 1.2 and must survive the save.
            var first = new SaleDetailModel { SaleId = 1, ProductId = 4, ProductName = "Bolt", UnitPrice = 2.5m, Quantity = 4m, TaxRateId = 1, TaxRate2Id = 1, TaxRate3Id = 1, SubTotal = 10m, Total = 10m, Cost = 1.2m };
            var second = new SaleDetailModel { SaleId = 1, ProductId = 1, ProductName = "Discount", TaxRateId = 1, TaxRate2Id = 1, TaxRate3Id = 1, Index = 1 };
            items.Add(first);
            items.Add(second);
            first.Quantity = 5m;
            first.Discount = 0.5m;
            items.Update(first);
            // The second line is deleted before the save, so only the first line, Id 1, reaches
            // the file.
            items.Delete(second);
            items.SaveChanges();

            var stored = NewRepositories().SaleDetailRepository.Collection.Single();
            // Quantity and Discount hold the values from the Update, and Cost holds its original
            // value.
            Assert.Equal((1, 4, "Bolt", 5m, 0.5m, 1.2m), (stored.Id, stored.ProductId, stored.ProductName, stored.Quantity, stored.Discount.Value, stored.Cost.Value));
        }

        [Fact]
        public void SalePaymentsAreLoadedBySaleAndKeepDatesDayFirst()
        {
            // The cast exposes Load, a per-sale lookup that IRepository<T> lacks, so this test
            // breaks if the facade returns a different type.
            var payments = (XmlSalePaymentRepository)repositories.SalePaymentRepository;
            var first = new SalePaymentModel { SaleId = 2, Note = "part", PaymentDate = new DateTime(2026, 4, 3), Amount = 5m };
            var second = new SalePaymentModel { SaleId = 2, Note = "rest", PaymentDate = new DateTime(2026, 4, 4), Amount = 7.5m };
            // This payment belongs to sale 1 and is deleted before the save.
            var other = new SalePaymentModel { SaleId = 1, Note = "deposit", PaymentDate = new DateTime(2026, 4, 1), Amount = 1m };
            payments.Add(first);
            payments.Add(second);
            payments.Add(other);
            first.Note = "first part";
            payments.Update(first);
            second.Note = null;
            payments.Update(second);
            payments.Delete(other);
            payments.SaveChanges();

            // PaymentDate is written day first, as dd/MM/yyyy.
            Assert.Contains("<PaymentDate>03/04/2026</PaymentDate>", File.ReadAllText(CompanyFile("Payments.xml")));
            // Load(2) returns only the payments with SaleId 2, here Ids 1 and 2.
            var stored = ((XmlSalePaymentRepository)NewRepositories().SalePaymentRepository).Load(2).ToList();
            Assert.Equal(new[] { 1, 2 }, stored.Select(p => p.Id));
            Assert.Equal(("first part", new DateTime(2026, 4, 3), 5m), (stored[0].Note, stored[0].PaymentDate, stored[0].Amount));
            // The second payment's null Note reads back as empty.
            Assert.Equal("", stored[1].Note);
            // On the first store, Load(1) is empty because sale 1's only payment was deleted.
            Assert.Empty(payments.Load(1));
        }

        [Fact]
        public void PurchasesMoveTypeOneToSix()
        {
            // The cast reaches UpdatePurchaseTypeID, which IRepository<T> lacks.
            var purchases = (XmlPurchaseRepository)repositories.PurchaseRepository;
            var order = new PurchaseModel { TypeId = 1, SupplierId = 3, Number = "P/1", Total = 9m, TotalDue = 9m, PurchaseDate = new DateTime(2026, 2, 1), DueDate = new DateTime(2026, 3, 1) };
            var bill = new PurchaseModel { TypeId = 2, SupplierId = 3, Number = "P/2", PurchaseDate = new DateTime(2026, 2, 1), DueDate = new DateTime(2026, 2, 1) };
            purchases.Add(order);
            purchases.Add(bill);
            order.ReferenceNumber = "REF-9";
            order.UserId = 2;
            purchases.Update(order);
            purchases.Delete(bill);
            // Called after the edits and before the save, so the order's TypeId of 1 becomes 6 and
            // that is the value written.
            purchases.UpdatePurchaseTypeID();
            purchases.SaveChanges();

            var stored = NewRepositories().PurchaseRepository.Collection.Single();
            // UserId 2 and the reference number come from the Update; PaymentMethodId was never
            // set and stays null.
            Assert.Equal((1, 6, 2, (int?)null, "REF-9", 9m), (stored.Id, stored.TypeId, stored.UserId.Value, stored.PaymentMethodId, stored.ReferenceNumber, stored.TotalDue));
            Assert.Equal((new DateTime(2026, 2, 1), new DateTime(2026, 3, 1)), (stored.PurchaseDate, stored.DueDate));
        }

        [Fact]
        public void PurchaseItemsReadANullDiscountAsNull()
        {
            var items = repositories.PurchaseDetailRepository;
            var first = new PurchaseDetailModel { PurchaseId = 1, ProductId = 4, Units = "pcs", UnitPrice = 2m, Quantity = 3m, TaxRateId = 1, TaxRate2Id = 1, TaxRate3Id = 1, Discount = 1m };
            var second = new PurchaseDetailModel { PurchaseId = 1, ProductId = 5, Units = "pcs", TaxRateId = 1, TaxRate2Id = 1, TaxRate3Id = 1 };
            items.Add(first);
            items.Add(second);
            // The second line was added without a Discount and reads as null in memory.
            Assert.Null(items.Collection.Last().Discount);
            // Clearing the first line's Discount to null must also survive the save.
            first.Discount = null;
            first.Quantity = 4m;
            items.Update(first);
            items.Delete(second);
            items.SaveChanges();

            var stored = NewRepositories().PurchaseDetailRepository.Collection.Single();
            Assert.Equal((1, 4m, (decimal?)null), (stored.Id, stored.Quantity, stored.Discount));

            // An old item with Amount, empty Units and no secondary tax fields.
            File.WriteAllText(CompanyFile("PurchaseItems.xml"), "<PurchaseItems><PurchaseItem><ID>1</ID><PurchaseID>1</PurchaseID><ProductID>4</ProductID><Amount>2</Amount><Units />"
                + "<Quantity>1</Quantity><TaxRateID>1</TaxRateID><NetAmount>2</NetAmount><GrossAmount>2</GrossAmount><TaxAmount>0</TaxAmount></PurchaseItem></PurchaseItems>");
            var old = NewRepositories().PurchaseDetailRepository.Collection.Single();
            // TaxRate2Id reads as 1 and the missing tax amounts read as 0.
            Assert.Equal((1, 0m, 0m), (old.TaxRate2Id, old.Tax2Amount, old.Tax3Amount));
        }

        [Fact]
        public void PurchasePaymentsAreAddedUpdatedAndDeleted()
        {
            var payments = repositories.PurchasePaymentRepository;
            var first = new PurchasePaymentModel { PurchaseId = 2, Note = "a", PaymentDate = new DateTime(2026, 1, 12), Amount = 3m };
            var second = new PurchasePaymentModel { PurchaseId = 2, Note = "b", PaymentDate = new DateTime(2026, 1, 13), Amount = 4m };
            payments.Add(first);
            payments.Add(second);
            first.Amount = 3.25m;
            first.Note = null;
            // Update turns the null Note into an empty string and keeps the amount change from 3
            // to 3.25.
            payments.Update(first);
            payments.Delete(second);
            payments.SaveChanges();

            var stored = NewRepositories().PurchasePaymentRepository.Collection.Single();
            // Only the first payment, Id 1, remains after the delete and save.
            Assert.Equal((1, 2, new DateTime(2026, 1, 12), 3.25m, ""), (stored.Id, stored.PurchaseId, stored.PaymentDate, stored.Amount, stored.Note));
        }

        [Fact]
        public void ExpensesReadNullReferencesAsNull()
        {
            var expenses = repositories.ExpenseRepository;
            var rent = new ExpenseModel { CategoryId = 2, PaymentMethodId = 1, Date = new DateTime(2026, 6, 2), Description = "Rent", SubTotal = 100m, Total = 123m, TaxRateId = 2, TaxAmount = 23m };
            // The second expense has no category or payment method.
            var fuel = new ExpenseModel { Date = new DateTime(2026, 6, 3), Description = "Fuel", TaxRateId = 1 };
            expenses.Add(rent);
            expenses.Add(fuel);
            rent.CategoryId = null;
            rent.PaymentMethodId = null;
            // The first expense's references are cleared to null before the save.
            expenses.Update(rent);
            expenses.SaveChanges();

            var stored = NewRepositories().ExpenseRepository.Collection.ToList();
            // Both expenses read back with null references, so an unset reference is not read as
            // 0.
            Assert.Equal((null, null, new DateTime(2026, 6, 2), 123m), (stored[0].CategoryId, stored[0].PaymentMethodId, stored[0].Date, stored[0].Total));
            Assert.Equal((null, null, "Fuel"), (stored[1].CategoryId, stored[1].PaymentMethodId, stored[1].Description));

            // The delete is not saved; only the collection in memory shrinks.
            expenses.Delete(fuel);
            Assert.Single(expenses.Collection);

            // An older expense with only Amount and empty CategoryID and PaymentMethodID elements.
            File.WriteAllText(CompanyFile("Expenses.xml"), "<Expenses><Expense><ID>1</ID><CategoryID /><PaymentMethodID /><Date>02/06/2026</Date><Amount>50</Amount><Description>Old</Description></Expense></Expenses>");
            var old = NewRepositories().ExpenseRepository.Collection.Single();
            // Amount 50 fills SubTotal and Total, and TaxAmount is 0.
            Assert.Equal((50m, 50m, 0m), (old.SubTotal, old.Total, old.TaxAmount));
        }

        [Fact]
        public void CustomFeesKeepTheirDecimalValueExactly()
        {
            var fees = repositories.CustomFeeRepository;
            var fee = new CustomFeeModel { ProductId = 2, Name = "Packing", TypeId = 1, PlacementId = 2, Value = 12.50m, ApplyAuto = true, IsActive = true };
            var other = new CustomFeeModel { ProductId = 3, Name = "Levy", Value = 1m };
            fees.Add(fee);
            fees.Add(other);
            // The string comparison below checks the exact digits, scale included, so 0.125 must
            // not come back as 0.13 or 0.1250.
            fee.Value = 0.125m;
            fee.ApplyInSales = true;
            fees.Update(fee);
            other.Name = null;
            fees.Update(other);
            // Update has already turned the second fee's null Name into an empty string.
            Assert.Equal("", fees.Collection.Last().Name);
            fees.Delete(other);
            fees.SaveChanges();

            var stored = NewRepositories().CustomFeeRepository.Collection.Single();
            Assert.Equal("0.125", stored.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // ApplyInPurchases was never set and reads back false.
            Assert.Equal((1, "Packing", true, true, false), (stored.Id, stored.Name, stored.ApplyAuto, stored.ApplyInSales, stored.ApplyInPurchases));
        }

        [Fact]
        public void AddressesAreKeyedByDocumentAndType()
        {
            var addresses = repositories.AddressRepository;
            // Addresses carry no Id; DocumentId and TypeId together identify the record.
            addresses.Add(new AddressModel { DocumentId = 4, TypeId = 1, Name = "Billing", Data = "1 High St" });
            addresses.Add(new AddressModel { DocumentId = 4, TypeId = 2, Name = "Delivery", Data = "2 Low St" });
            // Update and Delete receive new objects that match stored records by DocumentId and
            // TypeId, so the delete needs no Name or Data.
            addresses.Update(new AddressModel { DocumentId = 4, TypeId = 2, Name = "Delivery", Data = "3 Mid St" });
            addresses.Delete(new AddressModel { DocumentId = 4, TypeId = 1 });
            addresses.SaveChanges();

            var stored = NewRepositories().AddressRepository.Collection.Single();
            // Only the delivery address is left, holding the Data from the Update.
            Assert.Equal((4, 2, "3 Mid St"), (stored.DocumentId.Value, stored.TypeId, stored.Data));
        }

        [Fact]
        public void SupplierPricesAreDeletedByCustomerOrByProduct()
        {
            var suppliers = repositories.SupplierRepository;
            // Four prices over customers 1 and 2 and products 10, 11 and 12, given Ids 1 to 4 in
            // this order.
            var prices = new[] { (1, 10), (1, 11), (2, 10), (2, 12) }
                .Select(p => new SupplierModel { CustomerId = p.Item1, ProductId = p.Item2, Cost = 1.5m }).ToList();
            prices.ForEach(suppliers.Add);
            prices[3].Cost = 2.75m;
            suppliers.Update(prices[3]);
            suppliers.SaveChanges();
            // The last record, customer 2 with product 12, kept its Update to 2.75.
            Assert.Equal(2.75m, NewRepositories().SupplierRepository.Collection.Last().Cost);

            // Customer 5 with product 10 matches nothing, so all four records remain even though
            // product 10 exists.
            suppliers.Delete(new SupplierModel { CustomerId = 5, ProductId = 10 });
            Assert.Equal(4, suppliers.Collection.Count());
            // With only CustomerId set, both prices of customer 1 go, leaving customer 2's
            // products 10 and 12; none of these deletes is saved.
            suppliers.Delete(new SupplierModel { CustomerId = 1 });
            Assert.Equal(new[] { 10, 12 }, suppliers.Collection.Select(s => s.ProductId));
            // With only ProductId set, the remaining price for product 10 goes, leaving Id 4.
            suppliers.Delete(new SupplierModel { ProductId = 10 });
            Assert.Equal(4, suppliers.Collection.Single().Id);
        }

        [Fact]
        public void BusinessesKeepOneDefaultAndTheirBankAccounts()
        {
            var businesses = repositories.BusinessRepository;
            var first = new BusinessModel { Name = "First", IsDefault = true };
            var second = new BusinessModel { Name = "Second", IsDefault = true };
            businesses.Add(first);
            businesses.Add(second);
            // Adding the second business as default clears the first.
            Assert.Equal(new[] { false, true }, businesses.Collection.Select(b => b.IsDefault));
            first.IsDefault = true;
            // Updating the first business with IsDefault set gives it back the default and clears
            // the second.
            businesses.Update(first);
            Assert.Equal(new[] { true, false }, businesses.Collection.Select(b => b.IsDefault));

            // Both accounts belong to business 2, the second business, which got Id 2 on Add.
            var current = new BankAccountModel { BusinessId = 2, AccountName = "Current", BankName = "Bank", SortCode = "01", AccountNumber = "123", IsDefault = true };
            var savings = new BankAccountModel { BusinessId = 2, AccountName = "Savings", BankName = "Bank", SortCode = "01", AccountNumber = "456" };
            // AddBankAccount and UpdateBankAccount are called without save; the save: true on
            // RemoveBankAccount writes all three changes, as the fresh read shows.
            businesses.AddBankAccount(current);
            businesses.AddBankAccount(savings);
            current.IBAN = "GB00 0001";
            businesses.UpdateBankAccount(current);
            businesses.RemoveBankAccount(savings, save: true);
            var account = NewRepositories().BusinessRepository.Collection.Last().BankAccounts.Single();
            // The current account got Id 1 and kept its IBAN change and its default flag.
            Assert.Equal((1, 2, "Current", "GB00 0001", true), (account.Id, account.BusinessId, account.AccountName, account.IBAN, account.IsDefault));

            // A folder named by the business Id, under the application path.
            var companyFolder = Path.Combine(paths.AppFullPath, "2");
            Directory.CreateDirectory(companyFolder);
            // Deleting business 2 and saving removes that folder along with the record.
            businesses.Delete(second);
            businesses.SaveChanges();
            Assert.False(Directory.Exists(companyFolder));
            Assert.Equal(new[] { "First" }, NewRepositories().BusinessRepository.Collection.Select(b => b.Name));
        }

        [Fact]
        public void StoreRereadsItsFileWhenAnotherWriterChangedIt()
        {
            var mine = repositories.CustomerRepository;
            // This store reads its still-empty file before the other writer saves.
            Assert.Empty(mine.Collection);

            // File times move in steps of a few milliseconds, so the other write comes later.
            Thread.Sleep(50);
            // A separate set of stores acts as the other writer on the same files.
            var theirs = NewRepositories().CustomerRepository;
            theirs.Add(new CustomerModel { Name = "Written elsewhere" });
            theirs.SaveChanges();

            // This store was never told of the change, yet it returns the new customer, so its
            // Collection notices that the file changed and rereads it.
            Assert.Equal("Written elsewhere", mine.Collection.Single().Name);
        }
    }
}
