/*
 * Stored schedule of a calendar item: a start date, a nullable end date, an all-day flag and an
 * id.
 */
using System;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarItemScheduleEntity Id={Id}")]
    public class CalendarItemScheduleEntity
    {
        public DateTimeOffset FromDate { get; set; }

        public int Id { get; set; }

        public bool IsAllDay { get; set; }

        public DateTimeOffset? ToDate { get; set; }
    }
}
