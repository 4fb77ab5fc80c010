/*
 * Batch command that carries assignee changes for many tasks, declared both as ICommand and as
 * returning a list of ints.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class ChangeAssigneesOfTasksCommand : ICommand, ICommandWithResult<List<int>>
    {
        public required IReadOnlyList<TaskWithAssigneeChanges> TasksWithAssigneeChanges { get; set; }
    }
}
