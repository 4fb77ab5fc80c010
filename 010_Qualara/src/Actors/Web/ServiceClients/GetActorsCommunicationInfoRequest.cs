/*
 * Request model taking a required List<int> of ActorIds and an optional OuId for the communication
 * info lookup.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsCommunicationInfoRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.List<int> ActorIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OuId { get; set; }
    }
}
