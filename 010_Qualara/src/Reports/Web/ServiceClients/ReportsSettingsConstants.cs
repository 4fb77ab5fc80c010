/*
 * Names of report setting categories, settings and value types, with English and Danish display
 * names where both exist.
 */
#nullable enable

namespace Qualara.Reports.Web.ServiceClients
{
    public static class ReportsSettingsConstants
    {
        public const string FillOuParametersWithCurrentOuSetting = "FillOuParametersWithCurrentOu";
        public const string LogicalPrintersSettingsCategoryDisplayName = "Logical Printers Settings";
        public const string LogicalPrintersSettingsCategoryDisplayNameDa = "Indstillinger for logiske printere";
        public const string LogicalPrintersSettingsCategorySystemName = "LogicalPrintesSettings";
        /// <summary>
        /// A format string that takes a printer system name: string.Format with "receipt" gives
        /// "LogicalPrinterSettings_receipt".
        /// </summary>
        public const string LogicalPrinterSubCategoryNameFormat = "LogicalPrinterSettings_{0}";
        public const string OpenReportSetting = "ReportsOpenReport";
        public const string RootCategoryName = "ReportsRoot";
        /// <summary>
        /// Display and system names of the physical printer name value type; the Da variant holds
        /// the Danish text.
        /// </summary>
        public const string SettingValueTypePhysicalPrinterNameDisplayName = "Physical Printer Name";
        public const string SettingValueTypePhysicalPrinterNameDisplayNameDa = "Fysisk printernavn";
        public const string SettingValueTypePhysicalPrinterNameSystemName = "PhysicalPrinterName";
    }
}
