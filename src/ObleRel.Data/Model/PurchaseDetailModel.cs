/*
 * Line of the purchase whose Id is PurchaseId; a null Discount is saved and read back as null, not
 * as 0.
 */
namespace ObleRel.Data.Model
{
    public class PurchaseDetailModel
    {
        public int Id { get; set; }
        public int PurchaseId { get; set; }
        public int ProductId { get; set; }
        public int TaxRateId { get; set; }
        /// <summary>
        /// An older item file that lacks this element reads it as 1, and reads the missing
        /// Tax2Amount and Tax3Amount as 0.
        /// </summary>
        public int TaxRate2Id { get; set; }
        public int TaxRate3Id { get; set; }
        public int Index { get; set; }
        public string ProductName { get; set; }
        public string Description { get; set; }
        public string Units { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Quantity { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal Tax2Amount { get; set; }
        public decimal Tax3Amount { get; set; }
        public decimal? Discount { get; set; }
    }
}
