/*
 * Tax rate; a new store starts with Id 1, named N/A, at rate 0.
 */
namespace ObleRel.Data.Model
{
    public class TaxRateModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal Rate { get; set; }
        public bool IsActive { get; set; }
    }
}
