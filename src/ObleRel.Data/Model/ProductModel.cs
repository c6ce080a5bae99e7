/*
 * Product record; a new store seeds three products with Ids 1 to 3, and the nullable prices and
 * stock stay null when unset rather than becoming zero.
 */
using System;

namespace ObleRel.Data.Model
{
    public class ProductModel
    {
        public int Id { get; set; }
        public int TypeId { get; set; }
        public int TaxRateId { get; set; }
        /// <summary>
        /// A 0 here, as in TaxRate3Id, is written to the file as 0 but reads back as 1.
        /// </summary>
        public int TaxRate2Id { get; set; }
        public int TaxRate3Id { get; set; }
        public int? CategoryId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Units { get; set; }
        public string Description { get; set; }
        public string BatchNo { get; set; }
        public decimal? Price1 { get; set; }
        public decimal? Price2 { get; set; }
        public decimal? Price3 { get; set; }
        public decimal? Price4 { get; set; }
        /// <summary>
        /// Passing null here to Update leaves the stored stock as it was, while a null price is
        /// saved as null.
        /// </summary>
        public decimal? Stock { get; set; }
        public decimal? StockLowLevel { get; set; }
        public bool? StockControl { get; set; }
        public bool? Inactive { get; set; }
        public bool SalesItem { get; set; }
        public bool PurchaseItem { get; set; }
        public DateTime? ExpiryDate { get; set; }
    }
}
