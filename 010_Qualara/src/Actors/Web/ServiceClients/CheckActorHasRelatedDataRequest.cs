/*
 * Request asking whether the entity given by RelatedEntityId has related data, optionally limited
 * to the listed ActorDataExistenceKind values.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CheckActorHasRelatedDataRequest : IRequest
    {
        public Optional<ActorDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }

        public required int RelatedEntityId { get; set; }
    }
}
