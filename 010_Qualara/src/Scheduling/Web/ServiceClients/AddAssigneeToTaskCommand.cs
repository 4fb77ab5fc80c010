/*
 * Command data that assigns a user, with an assignee type id, to a task and returns an int result.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class AddAssigneeToTaskCommand : ICommandWithResult<int>, IMayDependOnInputCommand<TaskReference>
    {
        public required int AssigneeTypeId { get; set; }

        public TaskReference TaskReference { get; set; }

        public required int UserId { get; set; }
    }
}
