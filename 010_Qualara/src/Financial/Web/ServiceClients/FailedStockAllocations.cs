/*
 * Collects failed stock allocations and failed return allocations; the constructor starts both
 * lists empty. AnyError is a separate settable flag, not computed from the lists, so whoever fills
 * them must also set it.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class FailedStockAllocations
{
    public bool AnyError { get; set; }
    public IList<StockItemAllocateReserveResult> FailedAllocations { get; set; }
    public IList<FailedAllocateReturnReserveResult> FailedReturnAllocations { get; set; }

    public FailedStockAllocations()
    {
        FailedAllocations = new List<StockItemAllocateReserveResult>();
        FailedReturnAllocations = new List<FailedAllocateReturnReserveResult>();
    }
}
