/*
 * Result that holds a read-only OriginalStockDates list, which is null until it is assigned.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesOriginalStockDatesResult
{
	public IReadOnlyList<StockDraftEntryOriginalStockDate> OriginalStockDates { get; set; }
}
