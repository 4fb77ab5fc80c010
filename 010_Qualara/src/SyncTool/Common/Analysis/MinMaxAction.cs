namespace Qualara.SyncTool.Common.Analysis
{
  /// <summary>What a min/max evaluation proposes for an item.</summary>
  public enum MinMaxAction
  {
    /// <summary>
    /// New and Remove cover items gaining or losing a min/max level altogether.
    /// </summary>
    Unchanged,
    Raise,
    Lower,
    New,
    Remove,
  }
}
