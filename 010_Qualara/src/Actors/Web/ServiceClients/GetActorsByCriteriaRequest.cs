/*
 * Request model for actors matching search conditions: Conditions is a required list of
 * ISearchCondition, and PropertiesToLoad is required here rather than Optional.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsByCriteriaRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<Qualara.Core.Contract.Api.Search.ISearchCondition> Conditions { get; set; }
        public required ActorProperties PropertiesToLoad { get; set; }
    }
}
