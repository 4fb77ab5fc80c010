/*
 * IRequest type keyed by a required organizational unit id, with an optional actor id to skip and
 * an optional flag for default representatives.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsRepresentativeOfOrganizationalUnitExistsRequest : IRequest
{
    public Optional<int> ActorIdToSkip { get; set; }
    public Optional<bool> IgnoreDefaultRepresentatives { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
