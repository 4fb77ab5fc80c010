using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Request to get a page of the EntityNoteAttachment. The response is of type EntityNoteAttachmentPagedResult.
/// </summary>
public class GetEntityNoteAttachmentPageRequest : IRequest, IGetEntryPageRequestBase
{
  public GetEntityNoteAttachmentPageRequest()
  {
    // Starts empty; an empty SortInfo leaves ordering to the server.
    SortInfo = new List<EntityNoteAttachmentSortInfo>();
  }
  /// <summary>
  /// Get or set the Count for the page.
  /// </summary>
  public required int Count { get; set; }

  /// <summary>
  /// Filter by entity note ids.
  /// </summary>
  public Optional<IList<int>> EntityNoteIds
  {
    // Optional, so an omitted filter differs from an empty id list.
    get;
    set;
  }

  /// <summary> File names filter which supports multiple values with '|' separator and supports '%' placeholder</summary>
  public Optional<string?> FileNamePattern
  {
    // Example: "a%|b%" matches names starting with a or b.
    get;
    set;
  }

  /// <summary>
  /// whether IncludeOverallEntryCount should be included in output.
  /// </summary>
  public bool? IncludeOverallEntryCount
  {
    // Null or false skips computing the total, which can cost extra work.
    get;
    set;
  }

  /// <summary>
  /// Get or set the Offset for the page.
  /// </summary>
  public required int Offset { get; set; }

  /// <summary> The search sort info. </summary>
  public IList<EntityNoteAttachmentSortInfo> SortInfo
  {
    // Entries are applied in list order.
    get;
    set;
  }
}
