namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// Which side a customer or supplier action plan works on.
  /// </summary>
  public enum ActorRole
  {
    /// <summary>
    /// Decides whether a plan runs against customers or suppliers.
    /// </summary>
    Customer,
    Supplier,
  }
}
