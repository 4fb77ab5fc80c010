namespace Qualara.Media.Web.ServiceClients;

/// <summary>Details about the owner of a note.</summary>
public class EntityNoteOwnerDescriptor
{
  /// <summary>
  /// Get or set the OwnerId.
  /// </summary>
  public int OwnerId
  {
    // Non-nullable, so an unset owner reads as 0.
    get;
    set;
  }

  /// <summary>
  /// Get or set the OwnerTypeSystemName.
  /// </summary>
  public string? OwnerTypeSystemName
  {
    get;
    set;
  }
}
