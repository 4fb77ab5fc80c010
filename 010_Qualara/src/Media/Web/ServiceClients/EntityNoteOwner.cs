namespace Qualara.Media.Web.ServiceClients;

/// <summary>Details about the owner of a note.</summary>
public class EntityNoteOwner
{
  /// <summary>
  /// Get or set the OwnerId.
  /// </summary>
  public int? OwnerId
  {
    // Nullable here, unlike the non-nullable OwnerId on the descriptor and source types.
    get;
    set;
  }

  /// <summary>
  /// Get or set the OwnerIdentifier.
  /// </summary>
  public string? OwnerIdentifier
  {
    // Optional string key for the owner, beside the numeric OwnerId.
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
