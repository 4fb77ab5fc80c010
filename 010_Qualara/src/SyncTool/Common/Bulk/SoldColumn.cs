namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>A period's quantity sold, the counter a plan can test or scan against.</summary>
  public enum SoldColumn
  {
    /// <summary>
    /// The rolling periods count back from today, the year columns by calendar year.
    /// </summary>
    CurrentYear,
    PreviousYear,
    YearBeforePrevious,
    Last30Days,
    Last3Months,
    Last6Months,
  }
}
