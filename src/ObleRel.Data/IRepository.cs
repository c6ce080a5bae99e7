/*
 * Declares the facade that hands out one typed store per record kind; callers take a property,
 * change records through it and then call SaveChanges, and the tests expect each property to
 * return the same instance on every read.
 */
using ObleRel.Data.Model;

namespace ObleRel.Data
{
    /// <summary>
    /// Hands out one store per record kind.
    /// </summary>
    public interface IRepository
    {
        IRepository<AddressModel> AddressRepository { get; }
        /// <summary>
        /// Only the business store has the wider interface, which adds bank-account operations and
        /// a default switch.
        /// </summary>
        IBusinessRepository<BusinessModel> BusinessRepository { get; }
        IRepository<CategoryModel> CategoryRepository { get; }
        IRepository<CustomerModel> CustomerRepository { get; }
        IRepository<CustomFeeModel> CustomFeeRepository { get; }
        IRepository<ExpenseModel> ExpenseRepository { get; }
        IRepository<PaymentMethodModel> PaymentMethodRepository { get; }
        IRepository<ProductModel> ProductRepository { get; }
        IRepository<PurchaseModel> PurchaseRepository { get; }
        IRepository<PurchaseDetailModel> PurchaseDetailRepository { get; }
        IRepository<PurchasePaymentModel> PurchasePaymentRepository { get; }
        IRepository<TaxRateModel> TaxRateRepository { get; }
        IRepository<SalesmanModel> SalesmanRepository { get; }
        IRepository<SaleModel> SaleRepository { get; }
        IRepository<SaleDetailModel> SaleDetailRepository { get; }
        IRepository<SalePaymentModel> SalePaymentRepository { get; }
        IRepository<SupplierModel> SupplierRepository { get; }
        IRepository<UserModel> UserRepository { get; }
    }
}
