namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
///     An on-demand change for operating on actors in bulk.
/// </summary>
public abstract class ActorBulkChange : BulkChange<ActorRow, ActorBulkClient, ActorBulkCatalog>
{
    /// <summary>
    ///     Whether the fetched rows are per main-organizational-unit tree (a tree each) or one
    ///     cross-tree search.
    /// </summary>
    public abstract bool IsPerOrgUnit { get; }
}
