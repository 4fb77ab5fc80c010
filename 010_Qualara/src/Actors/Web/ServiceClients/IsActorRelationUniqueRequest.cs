/*
 * IRequest type naming a relation by left actor id, relation type id and right actor id, all three
 * required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class IsActorRelationUniqueRequest : IRequest
{
    public required int LeftActorId { get; set; }

    public required int RelationTypeId { get; set; }

    public required int RightActorId { get; set; }
}
