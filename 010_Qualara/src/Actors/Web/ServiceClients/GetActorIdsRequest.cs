/*
 * Request model that wraps one required ActorFilter; the count-by-filter request carries the same
 * type.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorIdsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required ActorFilter Filter { get; set; }
    }
}
