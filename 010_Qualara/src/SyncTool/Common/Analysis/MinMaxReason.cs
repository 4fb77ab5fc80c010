namespace Qualara.SyncTool.Common.Analysis
{
  /// <summary>Why a min/max evaluation proposes a change.</summary>
  public enum MinMaxReason
  {
    /// <summary>
    /// MlForecast marks a proposal driven by the demand forecaster rather than a fixed rule.
    /// </summary>
    Slow,
    SlowExpensive,
    NoSales,
    New,
    OftenSoldOut,
    SalesDropped,
    Excluded,
    MlForecast,
  }
}
