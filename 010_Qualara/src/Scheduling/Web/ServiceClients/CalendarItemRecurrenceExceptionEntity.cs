/*
 * Stored date with an id, kept in the Exceptions list of CalendarTaskEntity for a recurring item.
 */
using Qualara.Scheduling.Web.ServiceClients;
using System;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [DebuggerDisplay("CalendarItemRecurrenceExceptionEntity Id={Id}")]
    public class CalendarItemRecurrenceExceptionEntity
    {
        public DateTimeOffset Date { get; set; }

        public int Id { get; set; }
    }
}
