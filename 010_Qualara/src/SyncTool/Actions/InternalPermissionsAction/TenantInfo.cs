/*
 * Carries one tenant schema's names and skip flags.
 */
namespace Qualara.SyncTool.Actions.InternalPermissionsAction;

internal sealed record TenantInfo(
    string SchemaName,
    string TenantName,
    bool IsDemo,
    bool IsTemplate);
