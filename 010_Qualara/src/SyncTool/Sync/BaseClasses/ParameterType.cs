namespace Qualara.SyncTool.Sync.BaseClasses
{
  /// <summary>How a parameter is entered.</summary>
  public enum ParameterType
  {
    /// <summary>
    /// Decides which editor the operator gets for the parameter.
    /// </summary>
    String,
    OpenFileDialog,
    DbConnectionDialog,
    RegExParameterInfo,
    Boolean,
    RegExReplaceParameterInfo,
  }
}
