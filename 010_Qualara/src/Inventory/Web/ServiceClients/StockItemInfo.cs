/*
 * Gives a stock item's stocked, reserved and available counts as decimals.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemInfo
    {
        public decimal AvailableCount { get; set; }

        public decimal ReservedCount { get; set; }

        public decimal StockCount { get; set; }

        public StockItem StockItem { get; set; } = default!;
    }
}
