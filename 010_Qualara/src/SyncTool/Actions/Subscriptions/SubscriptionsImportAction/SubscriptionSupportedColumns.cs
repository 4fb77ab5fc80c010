/*
 * Holds the column names for the subscription import as static strings, each equal to its field
 * name, so other code can refer to a column through a member instead of a literal.
 */
using Azure.Core;
using NLog;

namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionsImportAction
{
    /// <summary>
    /// None of these names carry a Subscription prefix, unlike the SubscriptionSystemName column
    /// used for subscription items.
    /// </summary>
    public static class SubscriptionSupportedColumns
    {
        public static string SystemName = "SystemName";
        public static string DisplayName = "DisplayName";
        public static string Period = "Period";
        public static string StartAt = "StartAt";
        public static string CreateAsSalesOrder = "CreateAsSalesOrder";
        public static string InvoiceState = "InvoiceState";
        public static string SalesOrderState = "SalesOrderState";
        public static string ActionCode = "ActionCode";
        public static string ActionCodeForNewItems = "ActionCodeForNewItems";
        public static string PeriodsToIncludeInFirstRun = "PeriodsToIncludeInFirstRun";
        public static string AddLineWithDisplayName = "AddLineWithDisplayName";
        public static string AddLineWithPeriod = "AddLineWithPeriod";
        public static string AddLineWithSubject = "AddLineWithSubject";
        public static string GroupInvoiceOrderByCustomer = "GroupInvoiceOrderByCustomer";
    }
}
