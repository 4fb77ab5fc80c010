/*
 * Request for UI dashboards whose only filter is whether they are shown as an application menu
 * item, given as a BoolFilterOptions value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns matching TUiDashboards.
public class GetUiDashboardsRequest :
    IRequest,
    IPolymorphicModel
{
    public ApiContract.Optional<BoolFilterOptions> ShowAsApplicationMenuItem { get; set; }
    /* DO NOT add ToString! */
}
