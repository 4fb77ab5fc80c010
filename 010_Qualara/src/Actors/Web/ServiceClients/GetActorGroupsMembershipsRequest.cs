/*
 * Request model for one actor's group memberships; ActorId is required and OrganizationalUnitId is
 * optional.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorGroupsMembershipsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int ActorId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
    }
}
