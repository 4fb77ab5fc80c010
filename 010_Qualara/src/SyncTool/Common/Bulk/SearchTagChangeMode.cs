namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>How search tags are changed.</summary>
  public enum SearchTagChangeMode
  {
    /// <summary>
    /// Replace swaps the whole tag set; Add and Remove keep the other tags.
    /// </summary>
    Add,
    Remove,
    Replace,
  }
}
