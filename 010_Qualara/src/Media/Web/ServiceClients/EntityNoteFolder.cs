using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Represents instance of the entityNoteFolder resource.</summary>
[System.Diagnostics.DebuggerDisplay("EntityNoteFolder Id={Id}")]
public class EntityNoteFolder
{
  /// <summary> Get or set the CreatedInfo.</summary>
  public ModificationInfo? CreatedInfo { get; set; }
  /// <summary> Get or set the Id.</summary>
  public int Id { get; set; }
  /// <summary> Get or set the Name.</summary>
  public string? Name { get; set; }
  /// <summary> Get or set the ParentFolder.</summary>
  public EntityNoteFolder? ParentFolder { get; set; }
  /// <summary> Get or set the ParentFolderId.</summary>
  public int? ParentFolderId { get; set; }
  /// <summary> Get or set the UpdatedInfo.</summary>
  public ModificationInfo? UpdatedInfo { get; set; }
}
