using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns the active SaleScreenButtonLayout of the given organizational unit or the default-layout, if no active one is available.
public class GetSaleScreenButtonLayoutByOrganizationalUnitRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required unit whose button layout is returned.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
}
