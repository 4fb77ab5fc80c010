namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Represents a changed field on EntityNote.
/// </summary>
public class EntityNoteFieldChange
{
  /// <summary>
  /// Get or set the ColumnName.
  /// </summary>
  public string? ColumnName
  {
    // Name of the changed column; old and new values are carried as strings whatever the column
    // type.
    get;
    set;
  }

  /// <summary>
  /// Get the new value.
  /// </summary>
  public string? NewValue
  {
    // Null may stand for a field that was cleared.
    get;
    set;
  }

  /// <summary>
  /// Get the old value.
  /// </summary>
  public string? OldValue
  {
    // Null may stand for a field that had no previous value.
    get;
    set;
  }
}
