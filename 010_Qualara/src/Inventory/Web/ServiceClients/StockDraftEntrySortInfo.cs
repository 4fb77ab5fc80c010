/*
 * Sorts draft entries by one property and one direction, and object initializers must set both.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftEntrySortInfo
    {
        public required StockDraftEntrySortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
