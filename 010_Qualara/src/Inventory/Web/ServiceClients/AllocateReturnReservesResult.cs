/*
 * Reports a code, a success flag and the failed allocations; the constructor makes
 * FailedAllocations an empty list, not null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class AllocateReturnReservesResult
{
    public AllocateReturnReservesResult()
    {
        FailedAllocations = new List<FailedAllocateReturnReserveResult>();
    }

    public AllocateReturnReservesResultCode Code { get; set; }

    public IList<FailedAllocateReturnReserveResult> FailedAllocations { get; set; }

    public bool Success { get; set; }
}
