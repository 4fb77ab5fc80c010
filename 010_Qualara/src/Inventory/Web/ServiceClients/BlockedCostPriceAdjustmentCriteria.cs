/*
 * Combines an adjustment filter with an optional set of explicitly selected ids.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class BlockedCostPriceAdjustmentCriteria
{
    public BlockedCostPriceAdjustmentFilter Filter { get; set; }
    public Optional<SelectedIds> SelectedIds { get; set; }
}
