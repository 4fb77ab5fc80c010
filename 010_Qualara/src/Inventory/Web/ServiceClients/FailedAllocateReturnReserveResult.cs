/*
 * Result for one failed return-reserve allocation: its external reference, result code and stock
 * item.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class FailedAllocateReturnReserveResult
{
    public ExternalStockEntryReference ExternalReference { get; set; }
    public AllocateReturnReserveResultCode ResultCode { get; set; }
    public StockItem StockItem { get; set; }
}
