/*
 * One sort key for exchange label pages: which property and which direction, both required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class ExchangeLabelSortInfo
    {
        public required ExchangeLabelSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
