namespace Qualara.SyncTool.Actions.PowerBiExportAction
{
    /// <summary>
    /// Parameter names consumed by the Power BI export step, which exports a report
    /// through Power BI and attaches the resulting file.
    /// </summary>
    internal static class PowerBiExportSettingNames
    {
        /// <summary>
        /// Keys read by the export step; the timeout is given in seconds, and several pages or
        /// formats may be listed in one value.
        /// </summary>
        public const string ReportPages = "ReportPages";
        public const string ExportFormats = "ExportFormats";
        public const string ReportAsUser = "ReportAsUser";
        public const string ReportFilter = "ReportFilter";
        public const string FileName = "FileName";
        public const string OutputFolder = "OutputFolder";
        public const string SendMail = "SendMail";
        public const string Locale = "Locale";
        public const string ExportTimeoutSeconds = "ExportTimeoutSeconds";
    }
}
