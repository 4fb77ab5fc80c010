/*
 * Request for the inventory entries of the listed stock entry ids, with an Optional choice of
 * which properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockInventoryEntriesByStockEntryIdsRequest: IRequest
{
	public Optional<InventoryEntryInfoProperties> PropertiesToLoad { get; set; }
	public required IReadOnlyList<int> StockEntryIds { get; set; }
}
