/*
 * Pairs one sortable property of aggregated inventory entries with a direction; both are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class AggregatedInventoryEntrySortInfo
{
    public required AggregatedInventoryEntrySortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
