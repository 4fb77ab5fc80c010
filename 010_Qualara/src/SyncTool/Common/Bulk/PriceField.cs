namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>Which part of a price a plan item changes.</summary>
  public enum PriceField
  {
    /// <summary>The amount this costs to acquire.</summary>
    Cost,
    /// <summary>The amount not including VAT or tax.</summary>
    Net,
    /// <summary>The amount including VAT or tax, which is the amount the customer pays.</summary>
    Gross,
    /// <summary>
    /// Margin and markup are derived from cost and price, not stored apart from them.
    /// </summary>
    MarginAmount,
    MarginPercent,
    Markup,
  }
}
