using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns the active SaleScreenToolbarLayout of the given organizational unit or the default-layout, if no active one is available.
public class GetSaleScreenToolbarLayoutByOrganizationalUnitRequest :
    IRequest,
    IPolymorphicModel
{
    public required int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Required kind, so one toolbar layout of the unit is chosen.
    /// </summary>
    public required SaleScreenToolbarKind ToolbarKind { get; set; }
}
