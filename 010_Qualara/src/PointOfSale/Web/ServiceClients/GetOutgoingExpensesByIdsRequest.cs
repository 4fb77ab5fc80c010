/*
 * Request carrying a required list of outgoing expense ids to fetch in one call.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class GetOutgoingExpensesByIdsRequest :
    IRequest,
    IPolymorphicModel
{
    public required IList<int> Ids { get; set; }
}
