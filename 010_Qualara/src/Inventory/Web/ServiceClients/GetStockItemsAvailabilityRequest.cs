/*
 * Request for the availability of the listed stock items, optionally on a given date and within
 * one organizational unit. StockItems is a concrete List, not an IList.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemsAvailabilityRequest(): IRequest
{
	public Optional<DateTimeOffset> AvailableOnDate { get; set; }
	public Optional<int> OrganizationalUnitId { get; set; }
	public required List<StockItem> StockItems { get; set; }
}
