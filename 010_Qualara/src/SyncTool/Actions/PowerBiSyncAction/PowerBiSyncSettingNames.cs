/*
 * Holds the parameter keys the Power BI sync step reads. Each string equals its constant name, so
 * a parameter is found only under that exact spelling.
 */
namespace Qualara.SyncTool.Actions.PowerBiSyncAction
{
    /// <summary>
    /// Parameter names consumed by the Power BI sync step.
    /// </summary>
    internal static class PowerBiSyncSettingNames
    {
        /// <summary>
        /// Holds the same string as the publish step's AzureSqlConnectionString, so both classes
        /// name one key.
        /// </summary>
        public const string AzureSqlConnectionString = "AzureSqlConnectionString";
        public const string SaperaConnectionString = "SaperaConnectionString";
        public const string SaperaPlatform = "SaperaPlatform";
        public const string SaperaBranch = "SaperaBranch";
        /// <summary>
        /// SaperaDomain appears with the same string in PowerBiPublishSettingNames.
        /// </summary>
        public const string SaperaDomain = "SaperaDomain";
        /// <summary>
        /// Twenty keys, from here through SyncAppendixLinks, share the Sync prefix.
        /// </summary>
        public const string SyncOrgUnits = "SyncOrgUnits";
        public const string SyncActors = "SyncActors";
        public const string SyncAccounts = "SyncAccounts";
        public const string SyncProducts = "SyncProducts";
        public const string SyncFinancialEntries = "SyncFinancialEntries";
        public const string SyncStockMovements = "SyncStockMovements";
        public const string SyncNonStockMovements = "SyncNonStockMovements";
        public const string SyncSalesOrders = "SyncSalesOrders";
        public const string SyncInvoices = "SyncInvoices";
        public const string SyncPurchaseOrders = "SyncPurchaseOrders";
        public const string SyncPurchaseDeliveries = "SyncPurchaseDeliveries";
        public const string SyncPurchaseInvoices = "SyncPurchaseInvoices";
        public const string SyncPosSales = "SyncPosSales";
        public const string SyncPosSettlements = "SyncPosSettlements";
        public const string SyncBudgets = "SyncBudgets";
        public const string SyncQuotes = "SyncQuotes";
        public const string SyncPrices = "SyncPrices";
        public const string SyncPurchaseSettings = "SyncPurchaseSettings";
        public const string SyncHealthChecks = "SyncHealthChecks";
        public const string SyncAppendixLinks = "SyncAppendixLinks";
        public const string AppendixReconciliationWindowDays = "AppendixReconciliationWindowDays";
        /// <summary>
        /// Three keys share the MarketPrice prefix: a connection string and two contributor
        /// settings.
        /// </summary>
        public const string MarketPriceConnectionString = "MarketPriceConnectionString";
        public const string MarketPriceMinContributors = "MarketPriceMinContributors";
        public const string MarketPriceHighReliabilityContributors = "MarketPriceHighReliabilityContributors";
        public const string ServerTimeZone = "ServerTimeZone";
        /// <summary>
        /// Three keys share the Insight prefix, each name ending in its unit: months, days and pct.
        /// </summary>
        public const string InsightStockAgeMonths = "InsightStockAgeMonths";
        public const string InsightDebtorOverdueDays = "InsightDebtorOverdueDays";
        public const string InsightMissingSellerPct = "InsightMissingSellerPct";
        public const string TraekningsretLimit = "TraekningsretLimit";
    }
}
