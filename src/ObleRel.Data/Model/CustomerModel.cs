/*
 * Contact record whose IsCustomer and IsSupplier are separate flags, so one record can be both,
 * and the store lists these records ordered by Name.
 */
namespace ObleRel.Data.Model
{
    public class CustomerModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string TaxNumber { get; set; }
        public string Number { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string PostCode { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Country { get; set; }
        public string WWW { get; set; }
        public string Email { get; set; }
        public string Person { get; set; }
        public string State { get; set; }
        public string DeliveryName { get; set; }
        public string DeliveryAddress { get; set; }
        public bool IsCustomer { get; set; }
        public bool IsSupplier { get; set; }
        /// <summary>
        /// Optional category reference. A customer added without one reads back as null after a
        /// save and reload.
        /// </summary>
        public int? CategoryId { get; set; }
    }
}
