/*
 * Request model for an actor's enabled state: ActorId is required, while OuId is wrapped in
 * Optional and may be left unset.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorEnabledStateRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int ActorId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OuId { get; set; }
    }
}
