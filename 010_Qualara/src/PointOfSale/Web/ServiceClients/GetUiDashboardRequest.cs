using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a single TUiDashboard identified by its id.
public class GetUiDashboardRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id; PropertiesToLoad is Optional.
    /// </summary>
    public required int Id { get; set; }

    public ApiContract.Optional<UiDashboardProperties> PropertiesToLoad { get; set; }
}
