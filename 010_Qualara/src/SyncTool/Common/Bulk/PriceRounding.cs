namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>
  /// How a calculated price is rounded before it is saved.
  /// </summary>
  public enum PriceRounding
  {
    /// <summary>Saved exactly as calculated.</summary>
    None,

    /// <summary>To a whole unit.</summary>
    Whole,

    /// <summary>To a figure ending in ninety-five.</summary>
    Ends95,

    /// <summary>To a figure ending in nine.</summary>
    Ends9,
  }
}
