namespace Qualara.SyncTool.Common.Analysis
{
  /// <summary>Why a price evaluation proposes a change.</summary>
  public enum PriceReason
  {
    /// <summary>
    /// The held and capped reasons mean the price was limited, not set freely.
    /// </summary>
    AgedStock,
    CostIncreaseNotPassedOn,
    DiscountIsTheRule,
    MarginBelowTarget,
    BelowCost,
    Capped,
    HeldAtCost,
    AgedStockAtCost,
    HeldAtTarget,
  }
}
