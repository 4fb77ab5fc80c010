namespace Qualara.SyncTool.Common.Session
{
  /// <summary>How a step is run.</summary>
  public enum StepRunMode
  {
    /// <summary>
    /// Compare only reports differences; Update and Process write to the target.
    /// </summary>
    Compare,
    Update,
    Process,
  }
}
