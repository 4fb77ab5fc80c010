/*
 * Request for a reserved summary of stock items paired with organizational units in a required
 * list.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemsReservedSummaryRequest(): IRequest
{
	public required IList<StockItemAndOrganizationalUnit> StockItems { get; set; }
}
