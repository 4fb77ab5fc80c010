namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>Which rows of a compared list a print keeps.</summary>
  public enum CompareFilter
  {
    /// <summary>
    /// Compares each row against its counterpart to decide whether it is printed.
    /// </summary>
    All,
    Higher,
    Lower,
    Equal,
    Different,
  }
}
