/*
 * Multi-group form of the single-group actor id request: GroupIds is a required read-only list,
 * alongside a required OrganizationalUnitId and an optional IncludeArchivedActors.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorIdsInActorGroupsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IReadOnlyList<int> GroupIds { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeArchivedActors { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
