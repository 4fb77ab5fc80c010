/*
 * Weekday-based work shift overwrite for one assignee; it matches
 * AssigneeWorkShiftPerDateOverwrite except that a DayOfWeek takes the place of the Date. The
 * debugger view shows only Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"AssigneeWorkShiftPerDayOverwrite Id={Id}")]
    public class AssigneeWorkShiftPerDayOverwrite
    {
        public TaskAssigneeOption Assignee { get; set; }
        public int AssigneeId { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public DayOfWeek DayOfWeek { get; set; }
        public TimeOfDay EndTime { get; set; }
        public int Id { get; set; }
        public TimeOfDay StartTime { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
