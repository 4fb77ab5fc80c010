/*
 * Holds the parameter keys the Power BI REST API step reads, each spelled exactly like its
 * constant.
 */
namespace Qualara.SyncTool.Actions.PowerBiPublishAction
{
    /// <summary>
    /// Parameter names consumed by the Power BI REST API step.
    /// </summary>
    internal static class PowerBiApiSettingNames
    {
        /// <summary>
        /// These three constants hold only parameter names, never the credential values themselves.
        /// </summary>
        public const string PowerBiTenantId = "PowerBiTenantId";
        public const string PowerBiClientId = "PowerBiClientId";
        public const string PowerBiClientSecret = "PowerBiClientSecret";
        public const string PowerBiWorkspaceName = "PowerBiWorkspaceName";
        public const string PowerBiWorkspaceAdminUser = "PowerBiWorkspaceAdminUser";
        public const string PowerBiDatasetName = "PowerBiDatasetName";
        public const string PowerBiWaitForRefresh = "PowerBiWaitForRefresh";
        public const string PowerBiRefreshTimeoutSeconds = "PowerBiRefreshTimeoutSeconds";
    }
}
