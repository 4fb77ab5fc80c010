/*
 * Groups tables staged for license billing; each instance builds its own platform and tenant
 * tables when constructed.
 */
#region using
using System.Data;

namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;
#endregion

internal sealed class LicenseBillingStaging
{
    /// <summary>
    /// The dictionary reference is fixed, but callers can still add entries.
    /// </summary>
    public Dictionary<string, DataTable> Tables { get; } = new();

    public DataTable Platforms { get; } = LicenseBillingRunner.BuildPlatformsTable();
    public DataTable Tenants { get; } = LicenseBillingRunner.BuildTenantsTable();
}
