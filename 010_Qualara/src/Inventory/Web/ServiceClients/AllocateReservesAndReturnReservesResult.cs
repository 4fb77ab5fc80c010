/*
 * Combined result with a result code and two per-stock-item lists, one for reservations and one
 * for return reservations. The constructor starts both lists empty, so neither is null on a new
 * instance.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReservesAndReturnReservesResult
{
    public IList<StockItemAllocateReserveResult> ReservationResults { get; set; }
    public AllocateReservesAndReturnReservesResultCode ResultCode { get; set; }
    public IList<StockItemAllocateReturnReserveResult> ReturnReservationResults { get; set; }

    public AllocateReservesAndReturnReservesResult()
    {
        ReservationResults = new List<StockItemAllocateReserveResult>();
        ReturnReservationResults = new List<StockItemAllocateReturnReserveResult>();
    }
}
