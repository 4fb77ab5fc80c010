/*
 * Requests the accessible UI dashboards, optionally filtered on the default or
 * application-menu-item flag.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAccessibleUiDashboardsRequest : IRequest
    {
        public Optional<BoolFilterOptions> IsDefaultOrShowAsApplicationMenuItem { get; set; }
    }
}
