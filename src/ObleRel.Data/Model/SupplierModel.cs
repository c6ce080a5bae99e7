/*
 * Supplier price of a product; a delete can match on CustomerId or on ProductId.
 */
namespace ObleRel.Data.Model
{
    public class SupplierModel
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public int ProductId { get; set; }
        public decimal Cost { get; set; }
    }
}
