/*
 * IRequest type whose only member is a required actor id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsUpdateActorAllowedRequest : IRequest
{
    public required int ActorId { get; set; }
}
