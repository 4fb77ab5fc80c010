/*
 * Bundles the four result tables. Each starts empty with the column layout from the matching
 * PermissionsRunner builder when the object is constructed, so Run only adds rows.
 */
using System.Data;

namespace Qualara.SyncTool.Actions.InternalPermissionsAction;

/// <summary>
/// Holds the four DataTables filled by <see cref="PermissionsRunner.Run"/>.
/// </summary>
internal sealed class PermissionsResults
{
    public DataTable Effective { get; } = PermissionsRunner.BuildEffectiveTable();
    public DataTable Assignments { get; } = PermissionsRunner.BuildAssignmentsTable();
    public DataTable Platforms { get; } = PermissionsRunner.BuildPlatformsTable();
    public DataTable Tenants { get; } = PermissionsRunner.BuildTenantsTable();
}
