using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a single settlement accounting flow relation identified by the given settlement id.
public class GetSettlementAccountingFlowRelationRequest :
    IRequest,
    IPolymorphicModel
{
    /// <summary>
    /// Required id; it is named Id even though the type comment speaks of a settlement id.
    /// </summary>
    public required int Id { get; set; }
    /* DO NOT add ToString! */
}
