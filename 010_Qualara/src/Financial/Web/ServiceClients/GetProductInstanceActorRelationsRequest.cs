/*
 * Request that identifies an actor by its required ActorId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetProductInstanceActorRelationsRequest : IRequest
{
    public required int ActorId { get; set; }
}
