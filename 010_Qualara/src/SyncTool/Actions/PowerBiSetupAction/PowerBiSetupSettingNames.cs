/*
 * Holds the parameter keys the Power BI setup step reads, each value identical to its constant
 * name.
 */
namespace Qualara.SyncTool.Actions.PowerBiSetupAction
{
    /// <summary>
    /// Parameter names consumed by the Power BI setup step (one-time provisioning).
    /// </summary>
    internal static class PowerBiSetupSettingNames
    {
        public const string SqlServer = "SqlServer";
        public const string SqlAdminUser = "SqlAdminUser";
        /// <summary>
        /// This is only the key under which a password is looked up; the constant holds no
        /// password.
        /// </summary>
        public const string SqlAdminPassword = "SqlAdminPassword";
        public const string DatabaseName = "DatabaseName";
        public const string ElasticPool = "ElasticPool";
        public const string TrustServerCertificate = "TrustServerCertificate";
        public const string DropAndRecreate = "DropAndRecreate";
        public const string ResetAllData = "ResetAllData";
    }
}
