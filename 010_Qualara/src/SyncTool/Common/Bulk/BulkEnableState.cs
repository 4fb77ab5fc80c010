namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// Whether an entity is in use.
  /// </summary>
  public enum BulkEnableState
  {
    /// <summary>
    /// All is a query filter, not a state an entity can hold.
    /// </summary>
    Enabled,
    Disabled,

    /// <summary>Both states; used by queries that must see every row.</summary>
    All,
  }
}
