/*
 * Request for the availability of one required stock item across locations. Optional flags and an
 * Optional organizational unit id narrow it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemAvailabilityInLocationsRequest(): IRequest
{
	public Optional<bool> ExcludeNotAvailable { get; set; }
	public Optional<bool> FilterByCurrentStockOrganizationalUnit { get; set; }
	public Optional<int> OrganizationalUnitId { get; set; }
	public required StockItem StockItem { get; set; }
}
