/*
 * Result that holds a read-only Counts list, which is null until it is assigned.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesCountsResult
{
	public IReadOnlyList<StockDraftEntryOverallCount> Counts { get; set; }
}
