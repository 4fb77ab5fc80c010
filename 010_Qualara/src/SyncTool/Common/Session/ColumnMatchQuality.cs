namespace Qualara.SyncTool.Common.Session
{
  /// <summary>How well a source column matched a target column; higher is better.</summary>
  public enum ColumnMatchQuality
  {
    /// <summary>
    /// The numbers rank matches, so a higher value wins when columns compete.
    /// </summary>
    Exact = 3,
    Label = 2,
    Fuzzy = 1,
  }
}
