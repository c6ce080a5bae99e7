/*
 * Fee tied to a product by ProductId; the store keeps Value as an exact decimal, so 0.125 reads
 * back as 0.125.
 */
namespace ObleRel.Data.Model
{
    public class CustomFeeModel
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int TypeId { get; set; }
        public int PlacementId { get; set; }
        public string Name { get; set; }
        public decimal Value { get; set; }
        public bool ApplyAuto { get; set; }
        public bool ApplyInSales { get; set; }
        public bool ApplyInPurchases { get; set; }
        public bool IsActive { get; set; }
    }
}
