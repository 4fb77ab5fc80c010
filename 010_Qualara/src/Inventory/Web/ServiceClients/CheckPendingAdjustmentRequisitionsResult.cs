/*
 * Result holding a single count, PendingRequisitionsCount, which defaults to zero.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckPendingAdjustmentRequisitionsResult
{
    public int PendingRequisitionsCount { get; set; }
}
