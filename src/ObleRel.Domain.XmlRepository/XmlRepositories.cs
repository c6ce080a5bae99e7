/*
 * Gives one access point to a set of XML-backed repositories, one per model type, each created the
 * first time its property is read and then kept in a field for reuse. Every repository is built
 * from the same IPaths passed to the constructor, and only the user repository also receives the
 * ICryptograpy instance. Because each property returns its cached instance, all callers holding
 * the same XmlRepositories work on the same repository object per model type, so edits made
 * through one caller are visible to the others. The constructor only stores its arguments, so no
 * repository is built and none of their constructor file work runs until a property is read.
 */
using ObleRel.Data;
using ObleRel.Data.Model;
using ObleRel.Shared;
using ObleRel.Shared.Helper;
using System;

namespace ObleRel.Domain.XmlRepository
{
    public class XmlRepositories : IRepository
    {
        /// <summary>
        /// Shared by every repository constructor below. It is stored as given and nothing about it
        /// is checked here; it is first used when some repository property is read.
        /// </summary>
        private IPaths _paths;
        /// <summary>
        /// Passed only to the user repository, so the other seventeen repositories never receive
        /// it.
        /// </summary>
        private ICryptograpy _cryptography;
        #region Lazy load
        /// <summary>
        /// Backing fields for the properties below. Each stays null until its property is first
        /// read, then holds that single instance for the life of this object, because no code here
        /// resets it.
        /// </summary>
        IRepository<AddressModel> addressRepository;
        IBusinessRepository<BusinessModel> businessRepository;
        IRepository<CategoryModel> categoryRepository;
        IRepository<CustomerModel> customerRepository;
        IRepository<CustomFeeModel> customFeeRepository;
        IRepository<ExpenseModel> expenseRepository;
        IRepository<PaymentMethodModel> paymentMethodRepository;
        IRepository<ProductModel> productRepository;
        IRepository<PurchaseModel> purchaseRepository;
        IRepository<PurchaseDetailModel> purchaseDetailRepository;
        IRepository<PurchasePaymentModel> purchasePaymentRepository;
        IRepository<TaxRateModel> taxRateRepository;
        IRepository<SalesmanModel> salesmanRepository;
        IRepository<SaleModel> saleRepository;
        IRepository<SaleDetailModel> saleDetailRepository;
        IRepository<SalePaymentModel> salePaymentRepository;
        IRepository<SupplierModel> supplierRepository;
        IRepository<UserModel> userRepository;
        #endregion

        public IRepository<AddressModel> AddressRepository
        {
            get
            {
                // The null check is the lazy trigger. The first read builds the repository, and
                // every later read returns that same object, so its unsaved changes are shared by
                // everyone using this XmlRepositories.
                if (addressRepository == null)
                {
                    addressRepository = new XmlAddressRepository(_paths);
                }

                return addressRepository;
            }
        }
        /// <summary>
        /// Unlike the others, this property is typed as IBusinessRepository rather than the generic
        /// IRepository, so callers get whatever extra members that interface declares.
        /// </summary>
        public IBusinessRepository<BusinessModel> BusinessRepository
        {
            get
            {
                if (businessRepository == null)
                {
                    businessRepository = new XmlBusinessRepository(_paths);
                }

                return businessRepository;
            }
        }
        public IRepository<CategoryModel> CategoryRepository
        {
            get
            {
                if (categoryRepository == null)
                {
                    categoryRepository = new XmlCategoryRepository(_paths);
                }

                return categoryRepository;
            }
        }
        public IRepository<CustomerModel> CustomerRepository
        {
            get
            {
                if (customerRepository == null)
                {
                    customerRepository = new XmlCustomerRepository(_paths);
                }

                return customerRepository;
            }
        }
        public IRepository<CustomFeeModel> CustomFeeRepository
        {
            get
            {
                if (customFeeRepository == null)
                {
                    customFeeRepository = new XmlCustomFeeRepository(_paths);
                }
                return customFeeRepository;
            }
        }
        public IRepository<ExpenseModel> ExpenseRepository
        {
            get
            {
                if (expenseRepository == null)
                {
                    expenseRepository = new XmlExpenseRepository(_paths);
                }

                return expenseRepository;
            }
        }
        public IRepository<PaymentMethodModel> PaymentMethodRepository
        {
            get
            {
                if (paymentMethodRepository == null)
                {
                    paymentMethodRepository = new XmlPaymentMethodRepository(_paths);
                }

                return paymentMethodRepository;
            }
        }
        public IRepository<ProductModel> ProductRepository
        {
            get
            {
                if (productRepository == null)
                {
                    productRepository = new XmlProductRepository(_paths);
                }

                return productRepository;
            }
        }
        public IRepository<PurchaseModel> PurchaseRepository
        {
            get
            {
                if (purchaseRepository == null)
                {
                    purchaseRepository = new XmlPurchaseRepository(_paths);
                }

                return purchaseRepository;
            }
        }
        public IRepository<PurchaseDetailModel> PurchaseDetailRepository
        {
            get
            {
                if (purchaseDetailRepository == null)
                {
                    purchaseDetailRepository = new XmlPurchaseDetailRepository(_paths);
                }

                return purchaseDetailRepository;
            }
        }
        public IRepository<PurchasePaymentModel> PurchasePaymentRepository
        {
            get
            {
                if (purchasePaymentRepository == null)
                {
                    purchasePaymentRepository = new XmlPurchasePaymentRepository(_paths);
                }

                return purchasePaymentRepository;
            }
        }
        public IRepository<TaxRateModel> TaxRateRepository
        {
            get
            {
                if (taxRateRepository == null)
                {
                    taxRateRepository = new XmlTaxRateRepository(_paths);
                }

                return taxRateRepository;
            }
        }
        public IRepository<SalesmanModel> SalesmanRepository
        {
            get
            {
                if (salesmanRepository == null)
                {
                    // The concrete class name differs in form from the property and field names,
                    // but it is the class this property always builds.
                    salesmanRepository = new XmlSalesmenRepository(_paths);
                }

                return salesmanRepository;
            }
        }
        public IRepository<SaleModel> SaleRepository
        {
            get
            {
                if (saleRepository == null)
                {
                    // Built with the same paths as every other repository, so sales and their
                    // detail and payment repositories all resolve files through one IPaths.
                    saleRepository = new XmlSaleRepository(_paths);
                }

                return saleRepository;
            }
        }
        public IRepository<SaleDetailModel> SaleDetailRepository
        {
            get
            {
                // The first read runs the XmlSaleDetailRepository constructor, which may rename an
                // older file or create a new document in the company path, and renames older item
                // elements in memory.
                if (saleDetailRepository == null)
                {
                    saleDetailRepository = new XmlSaleDetailRepository(_paths);
                }

                return saleDetailRepository;
            }
        }
        public IRepository<SalePaymentModel> SalePaymentRepository
        {
            get
            {
                // The first read runs the XmlSalePaymentRepository constructor, which creates a
                // new payments document if the configured file does not exist yet.
                if (salePaymentRepository == null)
                {
                    salePaymentRepository = new XmlSalePaymentRepository(_paths);
                }
                return salePaymentRepository;
            }
        }
        public IRepository<SupplierModel> SupplierRepository
        {
            get
            {
                if (supplierRepository == null)
                {
                    supplierRepository = new XmlSupplierRepository(_paths);
                }
                return supplierRepository;
            }
        }
        public IRepository<UserModel> UserRepository
        {
            get
            {
                // This is the only repository built with the cryptography service as well as the
                // paths.
                if (userRepository == null)
                {
                    userRepository = new XmlUserRepository(_paths, _cryptography);
                }
                return userRepository;
            }
        }

        /// <summary>
        /// Both dependencies are stored only. Construction order among the repositories is
        /// therefore decided by which properties callers read first.
        /// </summary>
        public XmlRepositories(IPaths paths, ICryptograpy cryptography)
        {
            _paths = paths;
            _cryptography = cryptography;
        }
    }
}
