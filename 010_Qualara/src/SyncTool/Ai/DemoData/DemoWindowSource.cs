namespace Qualara.SyncTool.Ai.DemoData
{
  /// <summary>Whether a demo window came from the operator or from the database's own bootstrap row.</summary>
  public enum DemoWindowSource
  {
    /// <summary>
    /// The explicit numbers keep stored values meaningful if members are reordered.
    /// </summary>
    Override = 0,
    Bootstrap = 1,
  }
}
