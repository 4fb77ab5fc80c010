/*
 * IRequest type naming an organizational unit id and the ActorProperties to load; both are
 * required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetRepresentativeOfOrganizationalUnitRequest : IRequest
{
    public required int OrganizationalUnitId { get; set; }
    public required ActorProperties PropertiesToLoad { get; set; }
}
