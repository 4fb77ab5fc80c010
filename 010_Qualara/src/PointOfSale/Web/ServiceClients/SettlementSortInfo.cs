/*
 * Sort order for settlement lists: a required property and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementSortInfo
    {
        public required SettlementSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
