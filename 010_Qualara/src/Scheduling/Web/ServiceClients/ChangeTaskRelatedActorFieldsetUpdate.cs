/*
 * Carries an Optional actor id and full name for a calendar task.
 * ClearTaskRelatedActorFieldsetUpdate is its counterpart with no members.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskRelatedActorFieldsetUpdate : IModelUpdateContract<CalendarTaskEntity>
{
    public Optional<int> ActorId { get; set; }

    public Optional<string> FullName { get; set; }
}
