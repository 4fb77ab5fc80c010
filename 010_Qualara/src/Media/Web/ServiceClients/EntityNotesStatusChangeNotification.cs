using System.Collections.Generic;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Describes a status change of an entity note.
/// </summary>
public class EntityNotesStatusChangeNotification
{
  /// <summary>
  /// The user who caused the change.
  /// </summary>
  public int ByUserId
  {
    // Id of the user behind this change.
    get;
    set;
  }

  /// <summary>
  /// Contains a list of modified fields in format [{ColumnName}, {OldValue}, {NewValue}].
  /// </summary>
  public List<EntityNoteFieldChange> ChangedFields
  {
    // Holds one EntityNoteFieldChange per modified column.
    get;
    set;
  }

  /// <summary>
  /// How the EntityNote was changed.
  /// </summary>
  public EntityNotesChangeKind ChangeKind
  {
    get;
    set;
  }

  /// <summary>
  /// Get or set HasNoteAttachments indicates if there are attachments for EntityNote.
  /// </summary>
  public bool HasNoteAttachments
  {
    // Tells listeners whether attachments exist, without them having to query for them.
    get;
    set;
  }

  /// <summary>
  /// Get or set HasNotes indicates if there are notes for EntityNote.
  /// </summary>
  public bool HasNotes
  {
    get;
    set;
  }

  /// <summary>
  /// Id of the note.
  /// </summary>
  public int NoteId
  {
    get;
    set;
  }

  /// <summary>
  /// Id of the entity that owns the note.
  /// </summary>
  public int OwnerId
  {
    // Paired with OwnerTypeSystemName to identify the owning record.
    get;
    set;
  }

  /// <summary>
  /// Module that owns the EntityNote.
  /// </summary>
  public string? OwnerTypeSystemName
  {
    get;
    set;
  }

  /// <summary>
  /// Constructor for EntityNotesStatusChangeNotification.
  /// </summary>
  public EntityNotesStatusChangeNotification()
  {
    // Starts empty, so notifications with no field changes carry an empty list.
    ChangedFields = new List<EntityNoteFieldChange>();
  }
}
