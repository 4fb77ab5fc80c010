namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// How a change derives the value for a price column.
  /// </summary>
  public enum PriceOperation
  {
    /// <summary>Replace the column with the value given.</summary>
    Set,

    /// <summary>Adjust the column by a percentage of what it already holds.</summary>
    Percent,

    /// <summary>Adjust the column by a fixed amount.</summary>
    Amount,

    /// <summary>The related price works out so that the value given is the margin, in money, left over from cost.</summary>
    MarginAmount,

    /// <summary>The related price works out so that the value given is the margin, as a percentage of the related price.</summary>
    MarginPercent,

    /// <summary>The related price works out so that the value given is the markup, as a percentage of cost.</summary>
    MarkupPercent,
  }
}
