/*
 * Fetches draft planned settlements for the actor given by the required ActorId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftPlannedSettlementsForActorRequest : IRequest
    {
        public required int ActorId { get; set; }
    }
}
