using Qualara.Core.Contract.Api;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Details about the owner of a note.</summary>
public class EntityNoteOwnerSource
{
  /// <summary>
  /// Get or set the OwnerId.
  /// </summary>
  public int OwnerId
  {
    // Non-nullable; an unset owner id is 0.
    get;
    set;
  }

  /// <summary>
  /// Get or set the OwnerIdentifier.
  /// </summary>
  public Optional<string?> OwnerIdentifier
  {
    // Optional so an omitted identifier differs from an explicit null.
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
