/*
 * Setting names for an internal permissions action. The same six names, with the same text, appear
 * in the health check and license billing settings, but each class keeps its own copy.
 */
namespace Qualara.SyncTool.Actions.InternalPermissionsAction;

internal static class InternalPermissionsSettingNames
{
    public const string SaperaConnectionString = nameof(SaperaConnectionString);
    public const string AzureSqlConnectionString = nameof(AzureSqlConnectionString);
    public const string TrustServerCertificate = nameof(TrustServerCertificate);
    public const string DropAndRecreate = nameof(DropAndRecreate);
    public const string SkipCheckFor = nameof(SkipCheckFor);
    public const string Platforms = nameof(Platforms);
}
