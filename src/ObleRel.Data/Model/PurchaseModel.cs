/*
 * Purchase document from the supplier with SupplierId; UserId and PaymentMethodId are optional
 * references that stay null when unset.
 */
using System;

namespace ObleRel.Data.Model
{
    public class PurchaseModel
    {
        public int Id { get; set; }
        /// <summary>
        /// The purchase store's UpdatePurchaseTypeID turns a TypeId of 1 into 6 in memory, and
        /// SaveChanges then writes the new value.
        /// </summary>
        public int TypeId { get; set; }
        public int SupplierId { get; set; }
        public int? UserId { get; set; }
        public int? PaymentMethodId { get; set; }
        public string Number { get; set; }
        public string ReferenceNumber { get; set; }
        public string Message { get; set; }
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }
        public string AdditionalNotes { get; set; }
        public decimal Total { get; set; }
        public decimal TotalDue { get; set; }
        public DateTime PurchaseDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime? CustomDate { get; set; }
        public bool Paid { get; set; }
    }
}
