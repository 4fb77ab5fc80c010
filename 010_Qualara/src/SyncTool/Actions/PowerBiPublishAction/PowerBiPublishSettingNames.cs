/*
 * Holds the parameter keys the Power BI publish step reads. Each value equals its constant's name,
 * so renaming a constant changes the key that existing task parameters must carry.
 */
namespace Qualara.SyncTool.Actions.PowerBiPublishAction
{
    /// <summary>
    /// Parameter names consumed by the Power BI publish step.
    /// </summary>
    internal static class PowerBiPublishSettingNames
    {
        /// <summary>
        /// Holds the same string as PowerBiSyncSettingNames.AzureSqlConnectionString, so both
        /// constants name one parameter key.
        /// </summary>
        public const string AzureSqlConnectionString = "AzureSqlConnectionString";
        public const string PbixPath = "PbixPath";
        public const string PowerBiReportName = "PowerBiReportName";
        public const string HiddenPages = "HiddenPages";
        public const string ServerParameterName = "ServerParameterName";
        public const string DatabaseParameterName = "DatabaseParameterName";
        public const string LoadAllDataParameterName = "LoadAllDataParameterName";
        public const string PowerBiCapacityId = "PowerBiCapacityId";
        public const string RefreshAfterPublish = "RefreshAfterPublish";
        public const string SetRefreshSchedule = "SetRefreshSchedule";
        public const string RefreshTimes = "RefreshTimes";
        public const string RefreshTimeZone = "RefreshTimeZone";
        public const string ForcePublish = "ForcePublish";
        public const string VerifyRowLevelSecurity = "VerifyRowLevelSecurity";
        public const string ApplyReportThresholds = "ApplyReportThresholds";
        public const string SaperaDomainParameterName = "SaperaDomainParameterName";
        /// <summary>
        /// The same string exists in PowerBiSyncSettingNames; SaperaDomainParameterName on the line
        /// above is a different key.
        /// </summary>
        public const string SaperaDomain = "SaperaDomain";
        public const string IncludeDraftSalesOrdersInPipeline = "IncludeDraftSalesOrdersInPipeline";
        /// <summary>
        /// The threshold keys come in Green/Yellow pairs for DgI, DgII and Overskudsgrad, six keys
        /// in all.
        /// </summary>
        public const string DgIGreenThreshold = "DgIGreenThreshold";
        public const string DgIYellowThreshold = "DgIYellowThreshold";
        public const string DgIIGreenThreshold = "DgIIGreenThreshold";
        public const string DgIIYellowThreshold = "DgIIYellowThreshold";
        public const string OverskudsgradGreenThreshold = "OverskudsgradGreenThreshold";
        public const string OverskudsgradYellowThreshold = "OverskudsgradYellowThreshold";
    }
}
