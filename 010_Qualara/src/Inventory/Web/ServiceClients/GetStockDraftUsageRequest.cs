/*
 * Request for the usage of one stock draft, named by the required StockDratId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftUsageRequest(): IRequest
{
	public required int StockDratId { get; set; }
}
