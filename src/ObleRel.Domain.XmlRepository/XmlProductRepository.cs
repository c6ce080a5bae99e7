/*
 * Keeps products as Product elements in an XML document held by the base class. Collection reads
 * them into ProductModel objects, and Add, Update and Delete write them back. When no file exists,
 * the constructor seeds three fixed products; it then sets any secondary tax rate ID of 0 to 1.
 * Reading fills in defaults for elements that may be absent, and writing keeps every element that
 * reading requires. Add, Update, Delete and FixTaxRate change only the in-memory document, so
 * SaveChanges must follow them to persist anything.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Domain.Properties;
using ObleRel.Shared;
using System.Globalization;

namespace ObleRel.Domain.XmlRepository
{
	public class XmlProductRepository : BaseXMLCompanyPath, IRepository<ProductModel>
	{
		/// <summary>
		/// The query is deferred, so each enumeration rereads the current document, and a bad
		/// element throws while iterating rather than when the property is read.
		/// </summary>
		public IEnumerable<ProductModel> Collection 
		{
			get
			{
                // Null result for any numeric field whose element is missing or empty, so "no
                // value" stays distinct from zero.
				// Each stored Product element becomes a model. ID, Name, Index, Type, Units,
				// TaxRateID, Description and Price1 to Price4 must be present, because a missing
				// one makes Element return null and reading its Value throws. The remaining
				// elements may be absent or empty.
				return DocumentXML.Root.Elements("Product")
					.Select(p => new ProductModel
						() 
						{
                            // Worked defaults: an absent or empty StockControl or SalesItem reads
                            // true, PurchaseItem false, and Inactive and BatchNo null. TaxRate2ID
                            // and TaxRate3ID read 1 only when absent, since an empty one fails
                            // int.Parse. Prices and stock use invariant culture, so "12.50" reads
                            // 12.50 on any machine. ExpiryDate text is parsed day-first under
                            // en-GB.
                            Id = int.Parse(p.Element("ID").Value),
                            Name = p.Element("Name").Value,
                            CategoryId = p.Descendants("CategoryID").Any() ? CategoryIdVersion(p.Element("CategoryID").Value) : default(int?),
                            Code = p.Element("Index").Value,
                            TypeId = int.Parse(p.Element("Type").Value),
                            Units = p.Element("Units").Value,
                            TaxRateId = int.Parse(p.Element("TaxRateID").Value),
                            TaxRate2Id = !p.Descendants("TaxRate2ID").Any() ? 1 : int.Parse(p.Element("TaxRate2ID").Value),
                            TaxRate3Id = !p.Descendants("TaxRate3ID").Any() ? 1 : int.Parse(p.Element("TaxRate3ID").Value),
                            Description = p.Element("Description").Value ,
                            Price1 = !String.IsNullOrEmpty(p.Element("Price1").Value) ? decimal.Parse(p.Element("Price1").Value, CultureInfo.InvariantCulture) : (decimal?)null,
                            Price2 = !String.IsNullOrEmpty(p.Element("Price2").Value) ? decimal.Parse(p.Element("Price2").Value, CultureInfo.InvariantCulture) : (decimal?)null,
                            Price3 = !String.IsNullOrEmpty(p.Element("Price3").Value) ? decimal.Parse(p.Element("Price3").Value, CultureInfo.InvariantCulture) : (decimal?)null,
                            Price4 = !String.IsNullOrEmpty(p.Element("Price4").Value) ? decimal.Parse(p.Element("Price4").Value, CultureInfo.InvariantCulture) : (decimal?)null,
                            Stock = p.Descendants("Stock").Any() && !String.IsNullOrEmpty(p.Element("Stock").Value) ? decimal.Parse(p.Element("Stock").Value, CultureInfo.InvariantCulture) : (decimal?)null,
                            StockLowLevel = p.Descendants("StockLowLevel").Any() && !String.IsNullOrEmpty(p.Element("StockLowLevel").Value) ? decimal.Parse(p.Element("StockLowLevel").Value, CultureInfo.InvariantCulture) : (decimal?)null,
                            StockControl = !p.Descendants("StockControl").Any() || String.IsNullOrEmpty(p.Element("StockControl").Value) || Boolean.Parse(p.Element("StockControl").Value),
                            SalesItem = !p.Descendants("SalesItem").Any() || String.IsNullOrEmpty(p.Element("SalesItem").Value) || Boolean.Parse(p.Element("SalesItem").Value),
                            PurchaseItem = p.Descendants("PurchaseItem").Any() && !String.IsNullOrEmpty(p.Element("PurchaseItem").Value) && Boolean.Parse(p.Element("PurchaseItem").Value),
                            Inactive = p.Descendants("Inactive").Any() && !String.IsNullOrEmpty(p.Element("Inactive").Value) ? Boolean.Parse(p.Element("Inactive").Value) : default(bool?),
                            ExpiryDate = !p.Descendants("ExpiryDate").Any() || String.IsNullOrEmpty(p.Element("ExpiryDate").Value) ? default(DateTime?) : DateTime.Parse(p.Element("ExpiryDate").Value, CultureInfo.GetCultureInfo("en-GB")),
                            BatchNo = p.Descendants("BatchNo").Any() && !String.IsNullOrEmpty(p.Element("BatchNo").Value) ? p.Element("BatchNo").Value : null,
						});
			}
		}
        
        public XmlProductRepository(IPaths paths)
           : base(paths, Settings.Default.ProductsFileName, "Product")
		{
			// Seeding happens only for a missing file; an existing file is loaded by the base
			// class untouched.
			if (!FileExists())
			{
				// Each seed carries every element Collection requires. The empty ones read back as
				// null prices and stock, SalesItem true, PurchaseItem false and Inactive null,
				// while StockControl false is stored as "false".
				var discount = new XElement("Product",
                    new XElement("ID", 1),
					new XElement("Name", "Discount"),
					new XElement("CategoryID"),
					new XElement("Index"),
					new XElement("Type", 3),
					new XElement("Units"),
					new XElement("TaxRateID", 1),
                    new XElement("TaxRate2ID", 1),
                    new XElement("TaxRate3ID", 1),
					new XElement("Description"),
					new XElement("Price1"),
					new XElement("Price2"),
					new XElement("Price3"),
					new XElement("Price4"),
					new XElement("Stock"),
					new XElement("StockLowLevel"),
					new XElement("StockControl", false),
                    new XElement("SalesItem"),
                    new XElement("PurchaseItem"),
                    new XElement("Inactive")
				);

                // Same layout as the discount seed, with ID 2 and type 4.
                var shipping = new XElement("Product",
                    new XElement("ID",2),
                    new XElement("Name", "Shipping"),
                    new XElement("CategoryID"),
                    new XElement("Index"),
                    new XElement("Type", 4),
                    new XElement("Units"),
                    new XElement("TaxRateID", 1),
                    new XElement("TaxRate2ID", 1),
                    new XElement("TaxRate3ID", 1),
                    new XElement("Description"),
                    new XElement("Price1"),
                    new XElement("Price2"),
                    new XElement("Price3"),
                    new XElement("Price4"),
                    new XElement("Stock"),
                    new XElement("StockLowLevel"),
                    new XElement("StockControl", false),
                    new XElement("SalesItem"),
                    new XElement("PurchaseItem"),
                    new XElement("Inactive")
                );

                // Same layout again, with ID 3 and type 3 like the discount seed.
                var stampDuty = new XElement("Product",
                    new XElement("ID", 3),
                    new XElement("Name", "Stamp Duty"),
                    new XElement("CategoryID"),
                    new XElement("Index"),
                    new XElement("Type", 3),
                    new XElement("Units"),
                    new XElement("TaxRateID", 1),
                    new XElement("TaxRate2ID", 1),
                    new XElement("TaxRate3ID", 1),
                    new XElement("Description"),
                    new XElement("Price1"),
                    new XElement("Price2"),
                    new XElement("Price3"),
                    new XElement("Price4"),
                    new XElement("Stock"),
                    new XElement("StockLowLevel"),
                    new XElement("StockControl", false),
                    new XElement("SalesItem"),
                    new XElement("PurchaseItem"),
                    new XElement("Inactive")
				);

				// The seeds are saved straight away, so the in-memory document and the stored one
				// start out matching.
				CreateXDocument("Products", "products list", discount, shipping, stampDuty);
				SaveChanges();
			}

			// Runs on every construction so that products stored with secondary rate 0 read 1.
			FixTaxRate();
		}

		public void Add(ProductModel p)
		{
			var Product = new XElement("Product");
			// The assignment writes the ID from GetLastId back into the model, so the caller sees
			// the ID that was stored.
			Product.Add(new XElement("ID", p.Id = GetLastId));
			Product.Add(new XElement("Name", p.Name));
			// A null CategoryId gives an empty element, which CategoryIdVersion reads back as
			// null.
			Product.Add(new XElement("CategoryID", p.CategoryId));
			Product.Add(new XElement("Index", p.Code));
			Product.Add(new XElement("Type", p.TypeId));
			Product.Add(new XElement("Units", p.Units));
			Product.Add(new XElement("TaxRateID", p.TaxRateId));
            Product.Add(new XElement("TaxRate2ID", p.TaxRate2Id));
            Product.Add(new XElement("TaxRate3ID", p.TaxRate3Id));

			Product.Add(new XElement("Description", p.Description));
			// XElement writes decimals in invariant form, which matches the invariant parse in
			// Collection.
			Product.Add(new XElement("Price1", p.Price1));
			Product.Add(new XElement("Price2", p.Price2));
			Product.Add(new XElement("Price3", p.Price3));
            Product.Add(new XElement("Price4", p.Price4));

			Product.Add(new XElement("Stock", p.Stock));
			Product.Add(new XElement("StockLowLevel", p.StockLowLevel));
            // A null StockControl is stored empty and therefore reads back as true.
            Product.Add(new XElement("StockControl", p.StockControl));
            
            Product.Add(new XElement("SalesItem", p.SalesItem));
            Product.Add(new XElement("PurchaseItem", p.PurchaseItem));
            Product.Add(new XElement("Inactive", p.Inactive));


			// ExpiryDate and BatchNo are written only when set; Collection treats a missing
			// element the same as an empty one.
			if (p.ExpiryDate.HasValue)
			{

                Product.Add(new XElement("ExpiryDate", p.ExpiryDate));
			}
			if (p.BatchNo != null)
			{
                Product.Add(new XElement("BatchNo", p.BatchNo));

			}

			// The element is only appended in memory and is not stored until SaveChanges.
			DocumentXML.Root.Add(Product);
		}

		/// <summary>
		/// This method is to allow the system to gracefully move from one version of
		/// Invoice to the next.  The data file from the previous version will have
		/// no CategoryID elements, so get the null.
		/// </summary>
		private int? CategoryIdVersion(string element)
		{
			// Example: "" gives null, "7" gives 7, and non-numeric text makes int.Parse throw.
			if (string.IsNullOrEmpty(element))
			{
				return null;
			}
			return int.Parse(element);
		}

		public void Update(ProductModel p)
		{
			// The match compares the stored ID text with p.Id.ToString(), so a stored "07" would
			// not match an Id of 7.
			var products = DocumentXML.Root.Elements("Product").Where(c => c.Element("ID").Value == p.Id.ToString());
			// When no product has the ID, nothing changes and no error is raised.
			if (products.Any())
			{
				var Product = products.First();
				UpdateElement(Product, "Name", p.Name);
                // A product without CategoryID gains one here, so later reads find it.
                if (Product.Descendants("CategoryID").Any())
                {
                    Product.SetElementValue("CategoryID", p.CategoryId.HasValue ? p.CategoryId.ToString() : string.Empty);
                }
                else
                {
                    Product.Add(new XElement("CategoryID", p.CategoryId.HasValue ? p.CategoryId.ToString() : string.Empty));
                }
				// Null becomes empty text because SetElementValue with null removes the element,
				// and Collection reads Index, Units and Description without checking that they
				// exist.
				Product.SetElementValue("Index", p.Code == null ? string.Empty : p.Code);
				Product.SetElementValue("Type", p.TypeId);
				Product.SetElementValue("Units", p.Units == null ? string.Empty : p.Units );
                Product.SetElementValue("TaxRateID", p.TaxRateId);
                Product.SetElementValue("Description", p.Description == null ? string.Empty : p.Description);

				// Prices need to be null, not zero when holding no value which can be used later.
				if (p.Price1.HasValue)
				{
					Product.SetElementValue("Price1", p.Price1);
				}
				else
				{
					// Empty text rather than null keeps the Price element present, which
					// Collection reads without checking; empty text then reads back as null.
					Product.SetElementValue("Price1", string.Empty);
				}
				if (p.Price2.HasValue)
				{
					Product.SetElementValue("Price2", p.Price2);
				}
				else
				{
					Product.SetElementValue("Price2", string.Empty);
				}
				if (p.Price3.HasValue)
				{
					Product.SetElementValue("Price3", p.Price3);
				}
				else
				{
					Product.SetElementValue("Price3", string.Empty);
				}
				if (p.Price4.HasValue)
				{
					Product.SetElementValue("Price4", p.Price4);
				}
				else
				{
					Product.SetElementValue("Price4", string.Empty);
				}

				// A null Stock, StockLowLevel, StockControl, Inactive, ExpiryDate or BatchNo
				// leaves the stored value as it was.
				if (p.Stock.HasValue)
				{
					UpdateElement(Product, "Stock", p.Stock);
				}
				if (p.StockLowLevel.HasValue)
				{
					UpdateElement(Product, "StockLowLevel", p.StockLowLevel);
				}

                if (p.StockControl.HasValue)
                {
                    UpdateElement(Product, "StockControl", p.StockControl);
                }
                // These four are written on every update, whatever their value.
                UpdateElement(Product, "TaxRate2ID", p.TaxRate2Id);
                UpdateElement(Product, "TaxRate3ID", p.TaxRate3Id);
                UpdateElement(Product, "SalesItem", p.SalesItem);
                UpdateElement(Product, "PurchaseItem", p.PurchaseItem);

				if (p.Inactive.HasValue)
				{
                    UpdateElement(Product, "Inactive", p.Inactive);
				}

				if (p.ExpiryDate.HasValue)
				{
                    UpdateElement(Product, "ExpiryDate", p.ExpiryDate);
				}

				if (p.BatchNo != null)
				{
                    UpdateElement(Product, "BatchNo", p.BatchNo);
				}
				
			}
		}

		public void Delete(ProductModel product)
		{
			// Single throws when no product or more than one product has the ID; the removal stays
			// in memory until saved.
			DocumentXML.Descendants("Product").Single(p => p.Element("ID").Value == product.Id.ToString()).Remove();
		}

        private void FixTaxRate()
        {
            // The matches are collected into a list first, and only then are their values changed.
            var elements = DocumentXML.Descendants("Product").Where(p => p.Descendants("TaxRate2ID").Any() && p.Element("TaxRate2ID").Value == "0").ToList();

            foreach (var product in elements)
            {
                // A secondary rate of 0 resets both secondary rates to 1, whatever TaxRate3ID held
                // before.
                product.Element("TaxRate2ID").Value = "1";
                // TaxRate3ID must exist on each matched product, otherwise Element returns null
                // and the assignment throws.
                product.Element("TaxRate3ID").Value = "1";
            }
        }

        public void SaveChanges()
        {
            // This is the only call that persists the changes made by Add, Update, Delete and
            // FixTaxRate.
            SaveDocument();
        }
    }
}
