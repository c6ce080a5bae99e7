/*
 * Payment toward the sale with SaleId; PaymentDate is written day first, as dd/MM/yyyy.
 */
using System;

namespace ObleRel.Data.Model
{
    public class SalePaymentModel
    {
        public int Id { get; set; }
        public int SaleId { get; set; }
        public string Note { get; set; }
        public DateTime PaymentDate { get; set; }
        public decimal Amount { get; set; }
    }
}
