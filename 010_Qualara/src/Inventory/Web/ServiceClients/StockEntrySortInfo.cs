/*
 * Sorts stock entries by one property and one direction, and both must be set when initialized.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntrySortInfo
    {
        public required StockEntrySortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
