/*
 * Paged request for product supplement sets. The required Offset and Count pick the page. Creation
 * and update time ranges, user id lists, name patterns and excluded ids are Optional-wrapped
 * filters, and SortInfo holds the ordering.
 */
using System;
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetProductSupplementSetPageRequest : IRequest, IGetEntryPageRequestBase
{
  public required int Count { get; set; }
  public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
  public Optional<IList<int>> CreatedByUserIds { get; set; }
  public Optional<string> DisplayNamePattern { get; set; }
  public Optional<IList<int>> IdsToExclude { get; set; }
  public bool? IncludeOverallEntryCount { get; set; }
  public required int Offset { get; set; }
  public required ProductSupplementSetProperties PropertiesToLoad { get; set; }
  public IList<ProductSupplementSetSortInfo> SortInfo { get; set; }
  public Optional<string> SystemNamePattern { get; set; }
  public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
  public Optional<IList<int>> UpdatedByUserIds { get; set; }

  public GetProductSupplementSetPageRequest()
  {
    // SortInfo starts as an empty list, not null, so callers can append sort entries straight
    // away; if none are added, the request carries no sort entries.
    SortInfo = new List<ProductSupplementSetSortInfo>();
  }
}
