/*
 * Tracks a background worker requisition for an adjustment: its state, an error text, and creation
 * and update times. It points back to the adjustment, which references it too.
 */
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("BlockedCostPriceAdjustmentRequisition Id={Id}")]
public class BlockedCostPriceAdjustmentRequisition
{
    public BlockedCostPriceAdjustment Adjustment { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string Error { get; set; }
    public int Id { get; set; }
    public BackgroundWorkerRequisitionState State { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }
}
