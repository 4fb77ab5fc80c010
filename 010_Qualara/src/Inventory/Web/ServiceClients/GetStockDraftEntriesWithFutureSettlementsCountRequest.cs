/*
 * Request for the count of entries with future settlements in one draft, narrowed by the required
 * criteria.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesWithFutureSettlementsCountRequest(): IRequest
{
	public required AppendixOrFilter Criteria { get; set; }
	public required int StockDraftId { get; set; }
}
