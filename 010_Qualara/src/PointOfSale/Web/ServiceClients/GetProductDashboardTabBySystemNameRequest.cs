using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns exactly one product dashboard matching the given organizational unit id and system name, or null.
public class GetProductDashboardTabBySystemNameRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Optional unit; the system name is always required.
    /// </summary>
    public ApiContract.Optional<int> OrganizationalUnitId { get; set; }

    public required string SystemName { get; set; }
    /* DO NOT add ToString! */
}
