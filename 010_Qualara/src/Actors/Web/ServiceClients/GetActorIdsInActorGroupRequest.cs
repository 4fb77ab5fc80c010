/*
 * Request model for the actor ids in one group within one organizational unit;
 * IncludeArchivedActors is the only optional member.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorIdsInActorGroupRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int GroupId { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeArchivedActors { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
