/*
 * Permission names that control accounting navigation, plus the entity id, entity type and
 * permission category they belong to. Every value is a lower-case string separated by dots. Most
 * access entries start with "access.", while the metadata-records entry and every Configure entry
 * start with "navigation.". When matching, use the string values exactly as written, not the
 * constant names. The entity type and the category share the same string, "accounting.navigation",
 * so that one value appears in two roles.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Accounting navigation security constants.
    /// </summary>
    public static class AccountingNavigationSecurityConstants
    {
        /// <summary>
        /// Access permissions, listed alphabetically by constant name.
        /// </summary>
        public const string AccessAccountingBookingsPermission = "access.accounting.bookings";
        public const string AccessAccountingChartsPermission = "access.accounting.charts";
        public const string AccessAccountingDraftsPermission = "access.accounting.drafts";
        public const string AccessAccountingEndOfYearPermission = "access.accounting.end.of.year";
        public const string AccessAccountingImportPermission = "access.accounting.import";
        /// <summary>
        /// Unlike the access entries around it, this value begins with "navigation.access." instead
        /// of "access.".
        /// </summary>
        public const string AccessAccountingMetadataRecordsPermission = "navigation.access.accounting.metadata.records";
        public const string AccessAiiaIntegrationPermission = "access.aiia.integration";
        public const string AccessBankSetupPermission = "access.bank.setup";
        public const string AccessCurrencyPermission = "access.currency";
        /// <summary>
        /// The constant name says recurring appendices, but the value reads
        /// "access.recurring.postings". Any matching uses that value.
        /// </summary>
        public const string AccessRecurringAppendicesPermission = "access.recurring.postings";
        public const string AccessRemindersPermission = "access.reminders";
        public const string AccessRemindersSetupPermission = "access.reminders.setup";
        public const string AccessVatSettlementsPermission = "access.vat.settlements";
        /// <summary>
        /// Configuration permissions. Each value is "navigation.configure." followed by the feature
        /// name, separated by dots.
        /// </summary>
        public const string ConfigureAccountGroupsPermission = "navigation.configure.account.groups";
        public const string ConfigureAccountingGlobalSettingsPermission = "navigation.configure.accounting.global.settings";
        public const string ConfigureAccountingNumberSeriesPermission = "navigation.configure.accounting.number.series";
        public const string ConfigureCardIssuersPermission = "navigation.configure.card.issuers";
        public const string ConfigureCreditorCategoriesPermission = "navigation.configure.creditor.categories";
        public const string ConfigureDebtorCategoriesPermission = "navigation.configure.debtor.categories";
        public const string ConfigureExchangeRatesPermission = "navigation.configure.exchange.rates";
        public const string ConfigureFinancialPeriodPartsPermission = "navigation.configure.financial.period.parts";
        public const string ConfigureFinancialPeriodsPermission = "navigation.configure.financial.periods";
        public const string ConfigureFinancialSetupPermission = "navigation.configure.financial.setup";
        public const string ConfigureIncomingPaymentOptionsPermission = "navigation.configure.incoming.payment.options";
        public const string ConfigureOutgoingPaymentOptionsPermission = "navigation.configure.outgoing.payment.options";
        public const string ConfigurePaymentTermsPermission = "navigation.configure.payment.terms";
        public const string ConfigureVatTypesPermission = "navigation.configure.vat.types";

        /// <summary>
        /// Permission entity id. Entity type is predefined in seed (accounting:1).
        /// </summary>
        public const int EntityId = 1;

        /// <summary>
        /// Permission entity type system name.
        /// </summary>
        public const string EntityTypeSystemName = "accounting.navigation";

        /// <summary>
        /// Permission type category system name.
        /// </summary>
        public const string PermissionTypeCategorySystemName = "accounting.navigation";
    }
}
