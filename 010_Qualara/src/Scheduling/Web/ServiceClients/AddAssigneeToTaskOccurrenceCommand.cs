/*
 * Command data that adds a user, with an assignee type id, to one task occurrence, returning a
 * TaskOccurrenceReference.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class AddAssigneeToTaskOccurrenceCommand : ICommandWithResult<TaskOccurrenceReference>,
        IMayDependOnInputCommand<TaskOccurrenceReference>
    {
        public required int AssigneeTypeId { get; set; }

        public required TaskOccurrenceReference OccurrenceReference { get; set; }

        public required int UserId { get; set; }
    }
}
