/*
 * Expense whose CategoryId and PaymentMethodId may be null; an older file holding only Amount
 * reads that value into SubTotal and Total, with TaxAmount 0.
 */
using System;

namespace ObleRel.Data.Model
{
    public class ExpenseModel
    {
        public int Id { get; set; }
        public int TaxRateId { get; set; }
        public int? CategoryId { get; set; }
        public int? PaymentMethodId { get; set; }
        public DateTime Date { get; set; }
        public string PaidBy { get; set; }
        public string Description { get; set; }
        public decimal SubTotal { get; set; }
        public decimal Total { get; set; }
        public decimal TaxAmount { get; set; }
    }
}
