/*
 * User account with a Name, a Password and a set of boolean permission flags; the HasAccess flags
 * are named for areas and the Can flags for single actions.
 */
namespace ObleRel.Data.Model
{
    public class UserModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// IsAdministrator is one flag among the others, and this class derives no flag from
        /// another, so each flag must be set on its own.
        /// </summary>
        public bool IsAdministrator { get; set; }
        public bool HasAccessToProducts { get; set; }
        public bool HasAccesToReports { get; set; }
        public bool HasAccessToCateogories { get; set; }
        public bool HasAccessToCustomers { get; set; }
        public bool HasAccessToPurchases { get; set; }
        public bool HasAccessToExpenses { get; set; }
        public bool CanAddProducts { get; set; }
        public bool CanDeleteProducts { get; set; }
        public bool CanDeleteInvoices { get; set; }
        public bool CanEditProducts { get; set; }
        public bool CanIssueInvoice { get; set; }
        public bool CanEditInvoice { get; set; }
        public bool CanIssueQuotation { get; set; }
        public bool CanIssueProforma { get; set; }
        public bool CanIssueCreditInvoice { get; set; }
        public bool CanIssueReturnInvoice { get; set; }
        public bool CanIssuePurchaseInvoice { get; set; }
        public bool CanIssueReceipt { get; set; }
        public bool CanDeletePurchaseInvoice { get; set; }
    }
}
