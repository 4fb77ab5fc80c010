using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// (DEPRECATED -> GetSettlementRequest) Returns a single SettlementModel.
public class GetSettlementModelRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Optional flag; left out means no override is sent.
    /// </summary>
    public ApiContract.Optional<bool> IgnoreSettlementDateForPrecondition { get; set; }

    /// <summary>
    /// Required id of the settlement to return.
    /// </summary>
    public required int SettlementId { get; set; }
    /* DO NOT add ToString! */
}
