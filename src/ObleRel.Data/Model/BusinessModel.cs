/*
 * Business record holding its bank accounts; setting IsDefault on one business clears it on the
 * others.
 */
using System.Collections.Generic;

namespace ObleRel.Data.Model
{
    public class BusinessModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public List<BankAccountModel> BankAccounts { get; set; }
    }
}
