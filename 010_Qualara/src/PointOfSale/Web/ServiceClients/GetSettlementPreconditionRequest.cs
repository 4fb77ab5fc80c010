using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Finds a new settlement-precondition for the given cash register, which are later used to create a new settlement
// NOTE: no settlement is created in this process!
public class GetSettlementPreconditionRequest :
    IRequest,
    IPolymorphicModel
{
    // [the id of the cash register]
    public required int CashRegisterId { get; set; }

    /* DO NOT add ToString! */
}
