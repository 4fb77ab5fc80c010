using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Stock allocation outcome: a Code plus separate lists of failed allocations and failed return
/// allocations.
/// </summary>
public class StockAllocationResult
{
    /// <summary>
    /// Both lists start empty, so a result with no failures is still enumerable without null
    /// checks.
    /// </summary>
    public StockAllocationResult()
    {
        FailedAllocations = new List<StockItemAllocateReserveResult>();
        FailedReturnAllocations = new List<FailedAllocateReturnReserveResult>();
    }

    public StockAllocationResultCode Code { get; set; }
    public List<StockItemAllocateReserveResult> FailedAllocations { get; set; }
    public List<FailedAllocateReturnReserveResult> FailedReturnAllocations { get; set; }
}
