/*
 * Request model for actors by a required list of user ids; PropertiesToLoad is also required and
 * has no Optional wrapper.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsByUserIdsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required ActorProperties PropertiesToLoad { get; set; }
        public required System.Collections.Generic.IList<int> UserIds { get; set; }
    }
}
