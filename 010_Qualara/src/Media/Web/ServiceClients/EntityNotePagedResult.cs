using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>Generic paged result of the EntityNote.</summary>
public class EntityNotePagedResult : IPageResult<EntityNote>
{
  /// <summary>
  /// Get or set the entries.
  /// </summary>
  public IList<EntityNote> Entries { get; set; }

  /// <summary>
  /// Get or set the OverallEntryCount.
  /// </summary>
  public int? OverallEntryCount { get; set; }

  /// <summary> Constructor for EntityNotePagedResult.</summary>
  public EntityNotePagedResult()
  {
    // Starts empty; OverallEntryCount stays null unless the request asked for the count.
    Entries = new List<EntityNote>();
  }
}
