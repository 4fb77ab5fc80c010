namespace Qualara.SyncTool.Common.Bulk
{
  /// <summary>What value a per-customer preference carries.</summary>
  public enum ActorPreferenceKind
  {
    /// <summary>
    /// The kind decides how the preference's value is entered and read.
    /// </summary>
    Choice,
    Decimal,
    Text,
    YesNo,
  }
}
