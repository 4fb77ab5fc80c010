/*
 * Immutable value pairing a tenant's schema and name with a demo flag.
 */
#region using

namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;
#endregion

internal sealed record TenantInfo(string SchemaName, string TenantName, bool IsDemo);
