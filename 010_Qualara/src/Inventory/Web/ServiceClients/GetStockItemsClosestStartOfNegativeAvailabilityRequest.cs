/*
 * Request, for each pair of stock item and organizational unit, for the closest start of negative
 * availability before the required BeforeStockDate.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemsClosestStartOfNegativeAvailabilityRequest(): IRequest
{
	public required DateTimeOffset BeforeStockDate { get; set; }
	public required IList<StockItemAndOrganizationalUnit> StockItems { get; set; }

}
