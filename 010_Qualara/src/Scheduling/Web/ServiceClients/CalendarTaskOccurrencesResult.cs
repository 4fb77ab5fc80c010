/*
 * Holds tasks and their occurrences in two separate lists, both created by the constructor, so a
 * new result starts with empty lists rather than null.
 */
using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class CalendarTaskOccurrencesResult
    {
        public CalendarTaskOccurrencesResult()
        {
            CalendarTasks = new List<CalendarTask>();
            CalendarTasksOccurrences = new List<CalendarTaskOccurrence>();
        }

        public List<CalendarTask> CalendarTasks { get; set; }

        public List<CalendarTaskOccurrence> CalendarTasksOccurrences { get; set; }
    }
}
