/*
 * Request for stock draft entries named by a required list of ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesByIdsRequest(): IRequest
{
	public required IList<int> StockDraftEntryIds { get; set; }
}
