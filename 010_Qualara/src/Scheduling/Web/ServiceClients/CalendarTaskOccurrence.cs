/*
 * One dated occurrence of a task. Assignees, priority, state and title are wrapped in
 * OverridenValue, while schedule, task type and organizational unit are plain values.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class CalendarTaskOccurrence
    {
        public OverridenValue<IList<CalendarTaskAssignee>> Assignees { get; set; }

        public DateTimeOffset OccurrenceDate { get; set; }

        public int OrganizationalUnitId { get; set; }

        public CalendarTaskSchedule Schedule { get; set; }

        public int TaskId { get; set; }

        public OverridenValue<TaskPriority> TaskPriority { get; set; }

        public OverridenValue<TaskState> TaskState { get; set; }

        public TaskType TaskType { get; set; }

        public OverridenValue<string> Title { get; set; }
    }
}
