/*
 * String keys for the economic export action's settings. Each value matches its field name
 * exactly, so a setting can be referred to by a constant instead of a repeated literal. As C#
 * constants, the values are copied into calling code at compile time, so changing a value takes
 * effect only after callers are rebuilt.
 */
namespace Qualara.SyncTool.Actions.EconomicExportAction
{
    public static class EconomicExportSettingNames
    {
        public const string LocalPath = "LocalPath";
        public const string EnableContinueDraftExportOnRestart = "EnableContinueDraftExportOnRestart";
        public const string AggregateBeforeDate = "AggregateBeforeDate";
        public const string EntriesFilter = "EntriesFilter";
        public const string StartAppendixNumber = "StartAppendixNumber";

        /// <summary>
        /// Most keys in this group start with Export and name one kind of data to export;
        /// EConomicSecret is the only one without that prefix.
        /// </summary>
        public const string ExportChartOfAccounts = "ExportChartOfAccounts";
        public const string ExportVatTypes = "ExportVatTypes";
        public const string ExportVatAccounts = "ExportVatAccounts";
        public const string EConomicSecret = "EConomicSecret";
        public const string ExportCustomers = "ExportCustomers";
        public const string ExportCustomerGroups = "ExportCustomerGroups";
        public const string ExportSuppliers = "ExportSuppliers";
        public const string ExportProducts = "ExportProducts";
        public const string ExportProductGroups = "ExportProductGroups";
        public const string ExportSubscriptions = "ExportSubscriptions";
        public const string ExportSupplierGroups = "ExportSupplierGroups";
        public const string ExportSubscribers = "ExportSubscribers";
        public const string ExportPaymentTerms = "ExportPaymentTerms";
        public const string ExportEntries = "ExportEntries";
        public const string ExportAttachments = "ExportAttachments";
    }
}
