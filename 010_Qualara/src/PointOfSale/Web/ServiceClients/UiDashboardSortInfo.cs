/*
 * Sort order for dashboard lists: a required property and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UiDashboardSortInfo
    {
        public required UiDashboardSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }
}
