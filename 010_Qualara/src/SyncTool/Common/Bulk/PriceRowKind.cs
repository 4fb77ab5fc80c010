namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>What kind of row a price belongs to.</summary>
  public enum PriceRowKind
  {
    /// <summary>
    /// Prices can be set at product, variant or single-instance level.
    /// </summary>
    Product,
    Variant,
    Instance,
  }
}
