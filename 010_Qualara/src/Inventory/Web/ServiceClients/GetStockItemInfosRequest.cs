/*
 * Request for info on a required list of stock items, optionally limited to some organizational
 * unit ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemInfosRequest(): IRequest
{
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public required IList<StockItem> StockItems { get; set; }
}
