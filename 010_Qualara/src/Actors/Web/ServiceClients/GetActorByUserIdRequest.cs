/*
 * Request model that looks up an actor by a required UserId, with an optional ActorProperties
 * value in PropertiesToLoad.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorByUserIdRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int UserId { get; set; }
        
        public Qualara.Core.Contract.Api.Optional<ActorProperties> PropertiesToLoad { get; set; }
    }
}
