/*
 * Pairs a stock item and its external reference with the result code of a return reservation
 * allocation.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockItemAllocateReturnReserveResult
    {
        public ExternalStockEntryReference ExternalReference { get; set; } = default!;

        public AllocateReturnReserveResultCode ResultCode { get; set; }

        public StockItem StockItem { get; set; } = default!;
    }
}
