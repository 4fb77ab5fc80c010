/*
 * Request for the original stock dates of the stock draft entries named by id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesOriginalStockDatesRequest: IRequest
{
	public required IReadOnlyList<int> StockDraftEntryIds { get; set; }
}
