/*
 * Pairs an overall code with per-item results; the constructor makes Results an empty list, not
 * null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReservesResult
{
    public AllocateReservesResult()
    {
        Results = new List<StockItemAllocateReserveResult>();
    }

    public AllocateReservesResultCode Code { get; set; }

    public IList<StockItemAllocateReserveResult> Results { get; set; }
}
