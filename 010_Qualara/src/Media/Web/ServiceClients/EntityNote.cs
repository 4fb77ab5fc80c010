using System;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Represents instance of the entityNote resource.</summary>
[System.Diagnostics.DebuggerDisplay("EntityNote Id={Id}")]
public class EntityNote
{
  /// <summary> Get or set the CreatedInfo.</summary>
  public ModificationInfo? CreatedInfo { get; set; }
  /// <summary> Get or set the Date.</summary>
  public DateTimeOffset? Date { get; set; }
  /// <summary> Get or set the Folder.</summary>
  public EntityNoteFolder? Folder { get; set; }
  /// <summary> Get or set the FolderId.</summary>
  public int? FolderId { get; set; }
  /// <summary> Get or set the Id.</summary>
  public int Id { get; set; }
  /// <summary> Get or set the Note.</summary>
  public string? Note { get; set; }
  /// <summary> Get or set the OrganizationalUnitId.</summary>
  public int? OrganizationalUnitId { get; set; }
  /// <summary> Get or set the Owner.</summary>
  public EntityNoteOwner? Owner { get; set; }
  /// <summary> Get or set the Subject.</summary>
  public string? Subject { get; set; }
  /// <summary> Get or set the UpdatedInfo.</summary>
  public ModificationInfo? UpdatedInfo { get; set; }
}
