/*
 * Batch command that carries assignee changes for many task occurrences at once and returns a list
 * of TaskOccurrenceReference values.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class ChangeAssigneesOfTaskOccurrencesCommand : ICommandWithResult<List<TaskOccurrenceReference>>
    {
        public required IReadOnlyList<TaskOccurrenceWithAssigneeChanges> OccurrencesWithAssigneeChanges { get; set; }
    }
}
