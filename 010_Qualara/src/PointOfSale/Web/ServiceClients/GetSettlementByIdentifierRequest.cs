using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a SettlementInfo by its identifier which are unique per client or installation.
public class GetSettlementByIdentifierRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required text identifier of the settlement.
    /// </summary>
    public required string Identifier { get; set; }
    /* DO NOT add ToString! */
}
