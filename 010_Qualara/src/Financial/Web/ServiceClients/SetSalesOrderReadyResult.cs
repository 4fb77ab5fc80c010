/*
 * Result of the ready command: a Code plus a nullable FailedStockAllocations taken from the
 * inventory service clients.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public class SetSalesOrderReadyResult
{
    public SetSalesOrderReadyResultCode Code { get; set; }
    public FailedStockAllocations? FailedAllocations { get; set; }
}
