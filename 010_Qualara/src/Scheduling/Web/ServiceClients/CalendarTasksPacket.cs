using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    ///     Models calendar tasks and all the data that is necessary for ihnlating calendar task models based on this data.
    /// </summary>
    public class CalendarTasksPacket
    {
        /// <summary>
        /// Maps task id to task type id.
        /// </summary>
        public IReadOnlyList<KeyValuePair<int, int>> TaskIdToTaskTypeIds { get; set; }

        public IReadOnlyList<CalendarTask> Tasks { get; set; }

        /// <summary>
        /// Each task type sent once, looked up by id.
        /// </summary>
        public IReadOnlyList<KeyValuePair<int, TaskType>> TaskTypeIdToTaskTypes { get; set; }
    }
}
