namespace Qualara.SyncTool.Ai.SourceDb
{
  /// <summary>
  /// What kind of thing a source table holds.
  /// </summary>
  public enum TableCategory
  {
    /// <summary>
    /// Master and Setup tables are the usual import candidates; PostedDocument and Ledger hold
    /// history.
    /// </summary>
    Master,
    Setup,
    OpenDocument,
    PostedDocument,
    Ledger,
    Media,
    Archive,
    Other,
    System,
  }
}
