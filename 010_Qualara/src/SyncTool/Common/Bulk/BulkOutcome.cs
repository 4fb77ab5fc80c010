namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>The result of running one change against one entity.</summary>
  public enum BulkOutcome
  {
    /// <summary>
    /// Failed is kept apart from Unchanged so errors are not counted as no-ops.
    /// </summary>
    Changed,
    Unchanged,
    Failed,
  }
}
