/*
 * Names of the supplier-only import columns. The same strings serve as reader column keys in
 * GetSourceList and as field keys when modifications are recorded and checked.
 */
namespace Qualara.SyncTool.Actions.SuppliersImportAction
{
    public static class SuppliersImportSupportedColumns
    {
        public static string BankAccountNumber = "BankAccountNumber";
        public static string BankRegistrationNumber = "BankRegistrationNumber";
        public static string Iban = "Iban";
        public static string Bic = "Bic";
        public static string BankAccountCurrency = "BankAccountCurrency";
        public static string DefaultCostAccount = "DefaultCostAccount";
        public static string DefaultCostText = "DefaultCostText";
    }
}
