using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Generic paged result of the EntityNoteAttachment.</summary>
public class EntityNoteAttachmentPagedResult : IPageResult<EntityNoteAttachment>
{
  /// <summary>
  /// Get or set the entries.
  /// </summary>
  public IList<EntityNoteAttachment> Entries { get; set; }

  /// <summary>
  /// Get or set the OverallEntryCount.
  /// </summary>
  public int? OverallEntryCount { get; set; }

  /// <summary> Constructor for EntityNoteAttachmentPagedResult.</summary>
  public EntityNoteAttachmentPagedResult()
  {
    // Starts empty so an empty page serializes as an empty list, not null.
    Entries = new List<EntityNoteAttachment>();
  }
}
