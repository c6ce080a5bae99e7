/*
 * Payment toward the purchase whose Id is PurchaseId; a null Note reads back as empty.
 */
using System;

namespace ObleRel.Data.Model
{
    public class PurchasePaymentModel
    {
        public int Id { get; set; }
        public int PurchaseId { get; set; }
        public string Note { get; set; }
        public DateTime PaymentDate { get; set; }
        public decimal Amount { get; set; }
    }
}
