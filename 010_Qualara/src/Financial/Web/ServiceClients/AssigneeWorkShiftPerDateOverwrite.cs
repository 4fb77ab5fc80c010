/*
 * Per-date work shift overwrite for one assignee that gives start and end times; it holds both the
 * TaskAssigneeOption and its AssigneeId, along with created and updated audit info. The debugger
 * view shows only Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Time;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"AssigneeWorkShiftPerDateOverwrite Id={Id}")]
    public class AssigneeWorkShiftPerDateOverwrite
    {
        public TaskAssigneeOption Assignee { get; set; }
        public int AssigneeId { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public DateTime Date { get; set; }
        public TimeOfDay EndTime { get; set; }
        public int Id { get; set; }
        public TimeOfDay StartTime { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
