/*
 * Bank account of the business whose Id is BusinessId; the business store adds, updates and
 * removes accounts through its own methods.
 */
namespace ObleRel.Data.Model
{
    public class BankAccountModel
    {
        public int Id { get; set; }
        public int BusinessId { get; set; }
        public string AccountNumber { get; set; }
        public string BankName { get; set; }
        public string IBAN { get; set; }
        public string AccountName { get; set; }
        public string SortCode { get; set; }
        public bool IsDefault { get; set; }
    }
}
