/*
 * Request for the stock entries named by a required list of Ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntriesByIdsRequest(): IRequest
{
	public required IList<int> Ids { get; set; }
}
