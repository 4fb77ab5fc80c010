using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    ///     Models calendar task occurrences and all data necessary for inflating these occurrences to
    ///     <see cref="CalendarTaskOccurrence" /> instances.
    /// </summary>
    public class CalendarTaskOccurrencesPacket
    {
        /// <summary>
        /// Occurrences are inflated together with the tasks and task types carried alongside them.
        /// </summary>
        public IReadOnlyList<CalendarTaskOccurrence> Occurrences { get; set; }

        /// <summary>
        /// Maps task id to task type id, e.g. (7, 3).
        /// </summary>
        public IReadOnlyList<KeyValuePair<int, int>> TaskIdToTaskTypeIds { get; set; }

        public IReadOnlyList<CalendarTask> Tasks { get; set; }

        /// <summary>
        /// Resolves the type ids above to TaskType values, so each type appears once.
        /// </summary>
        public IReadOnlyList<KeyValuePair<int, TaskType>> TaskTypeIdToTaskTypes { get; set; }
    }
}
