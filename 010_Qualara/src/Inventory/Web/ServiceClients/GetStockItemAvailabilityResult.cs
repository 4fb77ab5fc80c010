/*
 * Result that pairs a StockItem with two decimal counts, AvailableCount and
 * AvailableInOtherOuCount.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockItemAvailabilityResult
{
	public decimal AvailableCount { get; set; }
	public decimal AvailableInOtherOuCount { get; set; }
	public StockItem StockItem { get; set; }
}
