using ObleRel.Data.Model;

namespace ObleRel.Data
{
    /// <summary>
    /// The businesses store, with the bank accounts each business holds.
    /// </summary>
    public interface IBusinessRepository<T> : IRepository<T>
    {
        void AddBankAccount(BankAccountModel bankAccount, bool save = false);
        void UpdateBankAccount(BankAccountModel bankAccount, bool save = false);
        void RemoveBankAccount(BankAccountModel bankAccount, bool save = false);
        void ChangeDefault();
    }
}
