using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Represents instance of the entityNoteAttachment resource.</summary>
[System.Diagnostics.DebuggerDisplay("EntityNoteAttachment Id={Id}")]
public class EntityNoteAttachment
{
  /// <summary> Get or set the CreatedInfo.</summary>
  public ModificationInfo? CreatedInfo { get; set; }
  /// <summary> Get or set the EntityNoteId.</summary>
  public int EntityNoteId { get; set; }
  /// <summary> Get or set the FileName.</summary>
  public string? FileName { get; set; }
  /// <summary> Get or set the Id.</summary>
  public int Id { get; set; }
  /// <summary> Get or set the MediaItem.</summary>
  public MediaItemEntity? MediaItem { get; set; }
  /// <summary> Get or set the MediaItemId.</summary>
  public int MediaItemId { get; set; }
  /// <summary> Get or set the UpdatedInfo.</summary>
  public ModificationInfo? UpdatedInfo { get; set; }
}
