/*
 * Pairs a StockItem with its AvailableCount, a decimal that can hold fractional quantities.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductCurrentAvailabilityResult
    {
        public decimal AvailableCount { get; set; }
        public StockItem StockItem { get; set; }
    }
}
