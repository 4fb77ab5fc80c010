/*
 * Result that holds a read-only CountedInfo list, which stays null until it is assigned.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockDraftEntriesCountedInfoResult
{
	public IReadOnlyList<StockDraftEntriesCountedInfo> CountedInfo { get; set; }
}
