/*
 * Request for stock item info, with the items paired to organizational units in a required list.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemsInfoInOrganizationalUnitRequest(): IRequest
{
	public required IList<StockItemAndOrganizationalUnit> StockItems { get; set; }
}
