/*
 * Summarizes one task: task, type and state ids, an optional assignee, nullable start and end
 * dates, an optional title and a floating flag.
 */
using System;

namespace Qualara.Financial.Web.ServiceClients
{
    public class TaskReferenceSource
    {
        public int? AssigneeUserId { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public bool IsFloating { get; set; }
        public DateTimeOffset? StartDate { get; set; }
        public int TaskId { get; set; }
        public int TaskStateId { get; set; }
        public int TaskTypeId { get; set; }

        public string? Title { get; set; }
    }
}
