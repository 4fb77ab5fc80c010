namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>What a filter on one of an actor's columns tests.</summary>
  public enum ActorFieldFilterKind
  {
    /// <summary>
    /// HasValue and HasNoValue ignore any filter text; only Contains uses it.
    /// </summary>
    Contains,
    HasValue,
    HasNoValue,
  }
}
