using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns the SaleStates
public class GetSaleStatesRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required read-only list of sale ids whose states are returned.
    /// </summary>
    public required IReadOnlyList<int> SaleIds { get; set; }

    /* DO NOT add ToString! */
}
