/*
 * Request model wrapping a required ActorFilter, the same type the actor ids request uses.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsCountByFilterRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required ActorFilter Filter { get; set; }
    }
}
