/*
 * Names one sort key and its direction, and both members are required, so an object initializer
 * must set each.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryEntryInfoSortInfo
    {
        public required InventoryEntryInfoSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
    }
}
