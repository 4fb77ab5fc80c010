/*
 * Holds the 21 area keys of the finance setup check as lowercase snake_case strings. The string,
 * not the C# name, is the key; for example, FinanceSetupAccountRefs carries
 * "finance_setup_account_refs".
 */
namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Area keys of the finance setup check.
    /// </summary>
    public static class FinanceCheckAreas
    {
        public const string ChartOfAccounts = "chart_of_accounts";
        /// <summary>
        /// finance_setup is a prefix of finance_setup_account_refs, so matching an area by prefix
        /// instead of the whole string would confuse the two.
        /// </summary>
        public const string FinanceSetup = "finance_setup";
        public const string ProductCategories = "product_categories";
        public const string CustomerCategories = "customer_categories";
        public const string SupplierCategories = "supplier_categories";
        public const string PaymentInOptions = "payment_in_options";
        public const string PaymentOutOptions = "payment_out_options";
        public const string CardIssuers = "card_issuers";
        public const string FinancePeriods = "finance_periods";
        /// <summary>
        /// vat_types likewise appears inside account_vat_types; compare whole keys.
        /// </summary>
        public const string VatTypes = "vat_types";
        public const string FinanceSetupAccountRefs = "finance_setup_account_refs";
        public const string ErrorAccounts = "error_accounts";
        public const string BankSuppressVat = "bank_suppress_vat";
        public const string ActorRequired = "actor_required";
        public const string AccountGroupMapping = "account_group_mapping";
        public const string CompanyPaymentInfo = "company_payment_info";
        public const string StandardChart = "standard_chart";
        public const string AccountVatTypes = "account_vat_types";
        public const string PaymentTerms = "payment_terms";
        public const string Reminders = "reminders";
        public const string StockDrafts = "stock_drafts";
    }
}
