/*
 * Request model for the memberships of one group; GroupId is required and OrganizationalUnitId is
 * optional.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorsInGroupMembershipsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int GroupId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
    }
}
