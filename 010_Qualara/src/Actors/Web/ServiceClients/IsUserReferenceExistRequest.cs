/*
 * IRequest type that pairs a required actor id with a required user id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsUserReferenceExistRequest : IRequest
{
    public required int ActorId { get; set; }
    public required int UserId { get; set; }
}
