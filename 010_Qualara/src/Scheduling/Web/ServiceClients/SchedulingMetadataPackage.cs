/*
 * Bundle of scheduling metadata held as four lists: assignee types, task priorities, task states
 * and task types. The constructor fills each list with an empty one.
 */
namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SchedulingMetadataPackage
    {
        public IList<CalendarTaskAssigneeType> CalendarTaskAssigneeTypes { get; set; }
        public IList<TaskPriorityEntity> TaskPriorities { get; set; }
        public IList<TaskStateEntity> TaskStates { get; set; }
        public IList<TaskType> TaskTypes { get; set; }

        /// <summary>
        /// Every list starts empty, so consumers can enumerate all four without a null check unless
        /// a caller later assigns null.
        /// </summary>
        public SchedulingMetadataPackage()
        {
            CalendarTaskAssigneeTypes = new List<CalendarTaskAssigneeType>();
            TaskPriorities = new List<TaskPriorityEntity>();
            TaskStates = new List<TaskStateEntity>();
            TaskTypes = new List<TaskType>();
        }
    }
}
