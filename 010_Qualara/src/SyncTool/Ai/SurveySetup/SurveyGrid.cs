namespace Qualara.SyncTool.Ai.SurveySetup
{
  /// <summary>
  /// Shared layout constants for survey setup.
  /// </summary>
  public static class SurveyGrid
  {
    /// <summary>The number of columns in a field block.</summary>
    public const int ColumnCount = 6 * 4;
  }
}
