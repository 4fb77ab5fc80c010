/*
 * Request with three required lists: RevenueEntryRequestModel entries,
 * RevenueEntrySourceTypeFilter values and integer StockOuIds.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetRevenueEntriesRequest : IRequest
{
  public required IList<RevenueEntryRequestModel> EntryRequests { get; set; }
  public required IList<RevenueEntrySourceTypeFilter> SourceTypeFilters { get; set; }
  public required IList<int> StockOuIds { get; set; }
}
