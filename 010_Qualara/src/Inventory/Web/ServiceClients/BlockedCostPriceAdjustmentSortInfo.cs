/*
 * Sorts blocked adjustments by one property in a given direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class BlockedCostPriceAdjustmentSortInfo
{
    public BlockedCostPriceAdjustmentSortProperty Property { get; set; }
    public SortDirection SortDirection { get; set; }
}
