/*
 * Holds the three result tables one health-check run fills (findings, platforms and tenants). Each
 * starts empty with the runner's column layout. It also holds the per-schema tenant record.
 */
using System.Data;

namespace Qualara.SyncTool.Actions.InternalHealthCheckAction;

/// <summary>Scan output tables.</summary>
internal sealed class HealthCheckResults
{
    public DataTable Findings { get; } = HealthCheckRunner.BuildFindingsTable();
    public DataTable Platforms { get; } = HealthCheckRunner.BuildPlatformsTable();
    public DataTable Tenants { get; } = HealthCheckRunner.BuildTenantsTable();
}

/// <summary>Detected roles for one schema.</summary>
internal sealed record TenantInfo(string SchemaName, string TenantName, bool IsDemo, bool IsTemplate);
