namespace Qualara.SyncTool.Sync.BaseClasses
{
  /// <summary>What is wrong with a fixed-width column definition.</summary>
  public enum FixedWidthProblem
  {
    /// <summary>
    /// None means the column definition is valid.
    /// </summary>
    None,
    MissingName,
    DuplicateName,
    InvalidRange,
  }
}
