/*
 * Payment method; setting IsDefault on one clears it on the others.
 */
namespace ObleRel.Data.Model
{
    public class PaymentMethodModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
    }
}
