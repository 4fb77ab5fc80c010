/*
 * Command carrying a required occurrence reference, assignee type id and user id. Unlike
 * RemoveAssigneeFromTaskCommand, its declared result type is TaskOccurrenceReference rather than
 * Unit.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveAssigneeFromTaskOccurrenceCommand : ICommandWithResult<TaskOccurrenceReference>, IMayDependOnInputCommand<TaskOccurrenceReference>
    {
        public required int AssigneeTypeId { get; set; }
        public required TaskOccurrenceReference OccurrenceReference { get; set; }
        public required int UserId { get; set; }
    }
}
