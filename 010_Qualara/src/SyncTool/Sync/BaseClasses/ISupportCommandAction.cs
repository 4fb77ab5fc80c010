namespace Qualara.SyncTool.Sync.BaseClasses
{
  /// <summary>A support command that can be run and reports a result.</summary>
  public interface ISupportCommandAction
  {
    /// <summary>
    /// Read after Run has finished.
    /// </summary>
    string JobResult { get; }

    void Run();
  }
}
