/*
 * Request for the availability of stock items in locations, given as a required concrete List of
 * item and location pairs.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemsInLocationAvailabilityRequest(): IRequest
{
	public required List<StockItemAndLocation> StockItems { get; set; }
}
