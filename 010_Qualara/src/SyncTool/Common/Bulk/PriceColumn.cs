namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>Which price column a plan reads and writes.</summary>
  public enum PriceColumn
  {
    /// <summary>
    /// Interval holds quantity-interval prices beside the standard price.
    /// </summary>
    Standard,

    Interval,
    Cost,
  }
}
