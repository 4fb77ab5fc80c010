/*
 * Schedule of a task as clients see it, with the same fields as CalendarItemScheduleEntity.
 */
using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class CalendarTaskSchedule
    {
        public DateTimeOffset FromDate { get; set; }

        public int Id { get; set; }

        public bool IsAllDay { get; set; }

        public DateTimeOffset? ToDate { get; set; }
    }
}
