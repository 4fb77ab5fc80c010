using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// -> Returns all relevant preferences for the sale creation (button layout, toolbars).
public class GetSaleScreenPreferencesRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Both unit and user are required to pick the preferences.
    /// </summary>
    public required int OrganizationalUnitId { get; set; }

    public required int UserId { get; set; }
    /* DO NOT add ToString! */
}
