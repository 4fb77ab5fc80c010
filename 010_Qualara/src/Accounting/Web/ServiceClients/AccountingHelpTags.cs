namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Help tags for all help texts, that belong to accounting web.
    /// </summary>
    public static class AccountingHelpTags
    {
        /// <summary>
        /// Accounts report.
        /// </summary>
        public const string ReportAccounts = "ReportAccountingAccounts";

        /// <summary>
        /// Balance report.
        /// </summary>
        public const string ReportBalance = "ReportAccountingBalance";

        /// <summary>
        /// Booking operation entries report.
        /// </summary>
        public const string ReportBookingOperationEntries = "ReportAccountingBookingOperationEntries";

        /// <summary>
        /// Draft entries report.
        /// </summary>
        public const string ReportDraftEntries = "ReportAccountingDraftEntries";

        /// <summary>
        /// End of year operation entries report.
        /// </summary>
        public const string ReportEndOfYearOperationEntries = "ReportAccountingEndOfYearOperationEntries";

        /// <summary>
        /// Accounting entries report.
        /// </summary>
        public const string ReportEntries = "ReportAccountingEntries";

        /// <summary>
        /// Accounting entries on multiple accounts report.
        /// </summary>
        public const string ReportEntriesMultipleAccounts = "ReportAccountingEntriesMultipleAccounts";

        /// <summary>
        /// Import draft info about entries report.
        /// </summary>
        public const string ReportImportDraft = "ReportAccountingImportDraft";

        /// <summary>
        /// Regnskab basis report.
        /// </summary>
        public const string ReportRegnskabBasis = "ReportAccountingRegnskabBasis";

        /// <summary>
        /// Reminder operation report.
        /// </summary>
        public const string ReportReminderOperation = "ReportAccountingReminderOperation";

        /// <summary>
        /// Light reminder operation report.
        /// </summary>
        public const string ReportReminderOperationLight = "ReportAccountingReminderOperationLight";

        /// <summary>
        /// VAT balance report.
        /// </summary>
        public const string ReportVatBalance = "ReportVatBalance";

        /// <summary>
        /// VAT settlement report.
        /// </summary>
        public const string ReportVatSettlement = "ReportVatSettlement";

        /// <summary>
        /// Direct VAT settlements between accounts for currently displayed VAT types.
        /// </summary>
        public const string ReportVatSettlementDirect = "ReportAccountingVatSettlementDirect";

        /// <summary>
        /// Screen for account budget setup.
        /// </summary>
        public const string ScreenAccountBudgetSetup = "ScreenAccountBudgetSetup";

        /// <summary>
        /// Screen for account budget summary.
        /// </summary>
        public const string ScreenAccountBudgetSummary = "ScreenAccountBudgetSummary";

        /// <summary>
        /// Account edit screen.
        /// </summary>
        public const string ScreenAccountEdit = "ScreenAccountEdit";

        /// <summary>
        /// Draft edit screen.
        /// </summary>
        public const string ScreenAccountingDraftEdit = "ScreenAccountingDraftEdit";

        /// <summary>
        /// Screen that contains list of draft entries.
        /// </summary>
        public const string ScreenAccountingDraftEntriesList = "ScreenAccountingDraftEntriesList";

        /// <summary>
        /// List of all drafts screen.
        /// </summary>
        public const string ScreenAccountingDraftList = "ScreenAccountingDraftList";

        /// <summary>
        /// Screen for managing import drafts.
        /// </summary>
        public const string ScreenAccountingImportDrafts = "ScreenAccountingImportDrafts";

        /// <summary>
        /// Metadata record edit screen.
        /// </summary>
        public const string ScreenAccountingMetadataRecordEdit = "ScreenAccountingMetadataRecordEdit";

        /// <summary>
        /// List of accounting metadata records screen.
        /// </summary>
        public const string ScreenAccountingMetadataRecordList = "ScreenAccountingMetadataRecordList";

        /// <summary>
        /// Accounting reminder setup screen.
        /// </summary>
        public const string ScreenAccountingReminderSetup = "ScreenAccountingReminderSetup";

        /// <summary>
        /// Screen that contains list of booking operation entries.
        /// </summary>
        public const string ScreenBookingOperationEntriesList = "ScreenBookingOperationEntriesList";

        /// <summary>
        /// List of booking operations screen.
        /// </summary>
        public const string ScreenBookingOperationList = "ScreenBookingOperationList";

        /// <summary>
        /// Card issuer edit screen.
        /// </summary>
        public const string ScreenCardIssuerEdit = "ScreenCardIssuerEdit";

        /// <summary>
        /// Card issuers list screen.
        /// </summary>
        public const string ScreenCardIssuerList = "ScreenCardIssuerList";

        /// <summary>
        /// Chart of accounts screen.
        /// </summary>
        public const string ScreenChartOfAccounts = "ScreenAccountingChartOfAccounts";

        /// <summary>
        /// Creditor category edit screen.
        /// </summary>
        public const string ScreenCreditorCategoryEdit = "ScreenCreditorCategoryEdit";

        /// <summary>
        /// List of creditor categories screen.
        /// </summary>
        public const string ScreenCreditorCategoryList = "ScreenCreditorCategoryList";

        /// <summary>
        /// Currency edit screen.
        /// </summary>
        public const string ScreenCurrencyEdit = "ScreenCurrencyEdit";

        /// <summary>
        /// List of currencies screen.
        /// </summary>
        public const string ScreenCurrencyList = "ScreenCurrencyList";

        /// <summary>
        /// Debtor category edit screen.
        /// </summary>
        public const string ScreenDebtorCategoryEdit = "ScreenDebtorCategoryEdit";

        /// <summary>
        /// List of debtor categories screen.
        /// </summary>
        public const string ScreenDebtorCategoryList = "ScreenDebtorCategoryList";

        /// <summary>
        /// List of end of year operations screen.
        /// </summary>
        public const string ScreenEndOfYearOperationList = "ScreenEndOfYearOperationList";

        /// <summary>
        /// Exchange rate edit screen.
        /// </summary>
        public const string ScreenExchangeRateEdit = "ScreenExchangeRateEdit";

        /// <summary>
        /// List of exchange rates screen.
        /// </summary>
        public const string ScreenExchangeRateList = "ScreenExchangeRateList";

        /// <summary>
        /// Financial period edit screen.
        /// </summary>
        public const string ScreenFinancialPeriodEdit = "ScreenFinancialPeriodEdit";

        /// <summary>
        /// List of financial period screen.
        /// </summary>
        public const string ScreenFinancialPeriodList = "ScreenFinancialPeriodList";

        /// <summary>
        /// Help tag for the list of financial period parts screen.
        /// </summary>
        public const string ScreenFinancialPeriodPartList = "ScreenFinancialPeriodPartList";

        /// <summary>
        /// Financial setup edit screen.
        /// </summary>
        public const string ScreenFinancialSetupEdit = "ScreenFinancialSetupEdit";

        /// <summary>
        /// Incoming payment option edit screen.
        /// </summary>
        public const string ScreenIncomingPaymentOptionEdit = "ScreenIncomingPaymentOptionEdit";

        /// <summary>
        /// List of incoming payment options screen.
        /// </summary>
        public const string ScreenIncomingPaymentOptionList = "ScreenIncomingPaymentOptionList";

        /// <summary>
        /// Outgoing payment option edit screen.
        /// </summary>
        public const string ScreenOutgoingPaymentOptionEdit = "ScreenOutgoingPaymentOptionEdit";

        /// <summary>
        /// List of outgoing payment options screen.
        /// </summary>
        public const string ScreenOutgoingPaymentOptionList = "ScreenOutgoingPaymentOptionList";

        /// <summary>
        /// Payment term edit screen.
        /// </summary>
        public const string ScreenPaymentTermEdit = "ScreenPaymentTermEdit";

        /// <summary>
        /// List of payment terms screen.
        /// </summary>
        public const string ScreenPaymentTermList = "ScreenPaymentTermList";

        /// <summary>
        /// Reminder operation list screen.
        /// </summary>
        public const string ScreenReminderOperationList = "ScreenReminderOperationList";

        /// <summary>
        /// Manual VAT settlement screen.
        /// </summary>
        public const string ScreenSettleVatManually = "ScreenSettleVatManually";

        /// <summary>
        /// Standard accounts list screen.
        /// </summary>
        public const string ScreenStandardAccountsList = "ScreenStandardAccountsList";

        /// <summary>
        /// Standard VAT types list screen.
        /// </summary>
        public const string ScreenStandardVatTypesList = "ScreenStandardVatTypesList";

        /// <summary>
        /// Screen where list of VAT settlements is displayed.
        /// </summary>
        public const string ScreenVatSettlementList = "ScreenVatSettlementList";

        /// <summary>
        /// VAT type edit screen.
        /// </summary>
        public const string ScreenVatTypeEdit = "ScreenVatTypeEdit";

        /// <summary>
        /// List of VAT types screen.
        /// </summary>
        public const string ScreenVatTypeList = "ScreenVatTypeList";

        /// <summary>
        /// Category in the settings screen that contains content related to the interest rate calculation.
        /// </summary>
        public const string SettingCategoryAccountingInterestCalculation = "SettingsCategoryAccountingInterestCalculation";

        /// <summary>
        /// Category in the accounting settings screen that contains content related to the MobilePay.
        /// </summary>
        public const string SettingCategoryAccountingMobilePay = "SettingsCategoryAccountingMobilePay";

        /// <summary>
        /// Settings category for root accounting app.
        /// </summary>
        public const string SettingCategoryAccountingRoot = "SettingsCategoryAccountingRoot";

        /// <summary>
        /// Settings category for bank import.
        /// </summary>
        public const string SettingCategoryBankImport = "SettingCategoryBankImport";
    }
}
