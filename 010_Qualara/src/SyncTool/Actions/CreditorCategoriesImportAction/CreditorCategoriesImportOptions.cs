/*
 * Holds the import settings for creditor categories: the query and create/update flags from
 * BaseOleDbImportOptions, plus constants for the column names.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.CreditorCategoriesImportAction
{
    public class CreditorCategoriesImportOptions : BaseOleDbImportOptions
    {
        #region Constants

        public const string SystemName = "SystemName";
		public const string DisplayName = "DisplayName";
		public const string PaymentTerms = "PaymentTerms";
		public const string AccountNumber = "AccountNumber";
		public const string DiscountAccountNumber = "DiscountAccountNumber";
		public const string ExemptVat = "ExemptVat";
		public const string DefaultVatType = "DefaultVatType";
		public const string CurrencyCode = "CurrencyCode";
        #endregion
    }
}
