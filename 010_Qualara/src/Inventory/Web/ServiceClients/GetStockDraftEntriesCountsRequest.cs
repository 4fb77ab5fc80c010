/*
 * Request for the overall counts of the listed entries within one required stock draft.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesCountsRequest(): IRequest
{
	public required IReadOnlyList<int> StockDraftEntryIds { get; set; }
	public required int StockDraftId { get; set; }
}
