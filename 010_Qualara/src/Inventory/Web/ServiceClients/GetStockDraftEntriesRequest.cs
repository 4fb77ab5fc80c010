/*
 * Request for the entries of one stock draft, named by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesRequest: IRequest
{
	public required int StockDraftId { get; set; }
}
