/*
 * Request that counts the entries to book in one stock draft, narrowed by the required
 * AppendixOrFilter criteria.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesToBookCountRequest(): IRequest
{
	public required AppendixOrFilter Criteria { get; set; }
	public required int StockDraftId { get; set; }
}
