namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Setting system names. Every key except AccountingCategory carries the "Accounting." prefix,
    /// and stored settings are looked up by these exact strings.
    /// </summary>
    public static class AccountingAppBuilderConstants
    {
        /// <summary>
        /// Accounting settings category.
        /// </summary>
        public const string AccountingCategory = "Accounting";

        /// <summary>
        /// Settings category for settings related to accounting MobilePay.
        /// </summary>
        public const string AccountingMobilePayCategory = "Accounting.MobilePay";

        /// <summary>
        /// Allows users to define  appendix number on which page appendix
        /// should start.
        /// </summary>
        public const string AllowDefineAppendixNumber = "Accounting.AllowDefineAppendixNumber";

        /// <summary>
        /// Defines if QUALARA should automatically print daily workflow register when generating it
        /// </summary>
        public const string AutoPrintDraftReportSetting = "Accounting.AutoPrintDraftReport";

        /// <summary>
        /// Name of setting that defines if auto settlement should be performed on
        /// daily operation.
        /// </summary>
        public const string AutoSettlementOpenPostSettingSystemName = "Accounting.AutoSettlementOpenPost";

        /// <summary>
        /// Name of settings that defines order unit to be used on end of year post.
        /// </summary>
        public const string ChoseOuForEndOfYearSettingSystemName = "Accounting.ChoseOuForEndOfYear";

        /// <summary>
        /// Defines if FilterByCurrentOU option in account filter widget should be
        /// selected by default.
        /// </summary>
        public const string FilterFinancialAccountsDataByCurrentOUByDefault = "Accounting.FilterFinancialAccountsDataByCurrentOUByDefault";
    }
}
