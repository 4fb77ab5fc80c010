/*
 * Pairs a stock item with its allocate-and-reserve result.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemAllocateReserveResult
    {
        public AllocateReserveResult AllocateReserveResult { get; set; }

        public StockItem StockItem { get; set; } = default!;
    }
}
