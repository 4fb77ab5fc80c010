using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns SaleScreenToolbar which belongs to the given organizational unit or the default-layout, if no active one is available.
public class GetSaleScreenToolbarsByOrganizationalUnitRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required unit whose toolbars are returned.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }
}
