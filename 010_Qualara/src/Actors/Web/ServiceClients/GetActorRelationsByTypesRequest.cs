/*
 * Request model for actor relations: RelationTypeLoadPreferences is a required list of
 * RelationTypeLoadPreference entries, and ActorIds is an optional IList<int>.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorRelationsByTypesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> ActorIds { get; set; }
        public required System.Collections.Generic.IList<RelationTypeLoadPreference> RelationTypeLoadPreferences { get; set; }
    }
}
