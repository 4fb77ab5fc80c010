/*
 * Plain data holder for one external subscription record. Every member is an auto-property with no
 * logic. StartAt and PeriodsToIncludeInFirstRun are nullable, so a missing value stays distinct
 * from zero or a default date.
 */
namespace Qualara.SyncTool.Actions.Subscriptions.SubscriptionsImportAction
{
    public class ExternalSubscription
    {
        public string SystemName { get; set; }
        public string DisplayName { get; set; }
        public string Period { get; set; }
        public DateTimeOffset? StartAt { get; set; }
        public bool CreateAsSalesOrder { get; set; }
        public string SalesOrderState { get; set; }
        public string InvoiceState { get; set; }
        public string ActionCode {  get; set; }
        public string ActionCodeForNewItems { get; set; }
        public int? PeriodsToIncludeInFirstRun { get; set; }
        public bool AddLineWithDisplayName { get; set; }
        public bool AddLineWithPeriod { get; set; }
        public bool AddLineWithSubject { get; set; }
        public bool GroupInvoiceOrderByCustomer { get; set; }
    }
}
