namespace Qualara.SyncTool.Actions.PowerBiConfigureAction
{
    /// <summary>
    /// Parameter names consumed by the Power BI configure step. All optional.
    /// </summary>
    internal static class PowerBiConfigureSettingNames
    {
        /// <summary>
        /// Optional names and display names of the report and dashboard the configure step sets up;
        /// the step reads each one by this key.
        /// </summary>
        public const string SaperaReportSystemName = "SaperaReportSystemName";
        public const string SaperaReportDisplayName = "SaperaReportDisplayName";
        public const string SaperaDashboardSystemName = "SaperaDashboardSystemName";
        public const string SaperaDashboardDisplayName = "SaperaDashboardDisplayName";
    }
}
