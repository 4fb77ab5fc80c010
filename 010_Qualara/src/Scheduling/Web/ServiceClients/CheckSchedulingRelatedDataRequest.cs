/*
 * Asks about scheduling data tied to one entity id. The kinds to check form an Optional array,
 * separate from the required id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CheckSchedulingRelatedDataRequest : IRequest
{
    public Optional<SchedulingDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }

    public required int RelatedEntityId { get; set; }
}
