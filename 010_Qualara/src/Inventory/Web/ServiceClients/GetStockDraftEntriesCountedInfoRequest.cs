/*
 * Request for counted info on the listed entries of one stock draft; both the id list and the
 * draft id are required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesCountedInfoRequest(): IRequest
{
	public required IReadOnlyList<int> StockDraftEntryIds { get; set; }
	public required int StockDraftId { get; set; }
}
