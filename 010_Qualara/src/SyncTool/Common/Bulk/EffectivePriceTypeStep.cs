namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// Which price type governs one of a variant's columns of prices.
  /// </summary>
  public enum EffectivePriceTypeStep
  {
    /// <summary>
    /// Unchanged leaves the column's price type as it stands.
    /// </summary>
    Unchanged,

    InheritFromCategory,

    OwnValue,
  }
}
