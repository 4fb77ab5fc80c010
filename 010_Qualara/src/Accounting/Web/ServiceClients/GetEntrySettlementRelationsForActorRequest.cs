/*
 * Request with a single required actor id and no other fields that could narrow it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetEntrySettlementRelationsForActorRequest : IRequest
    {
        public required int ActorId { get; set; }
    }
}
