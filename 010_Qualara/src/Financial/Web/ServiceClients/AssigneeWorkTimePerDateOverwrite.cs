/*
 * Per-date work time overwrite for one assignee that gives minutes per day instead of start and
 * end times, with the assignee object, its id and created and updated audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"AssigneeWorkTimePerDateOverwrite Id={Id}")]
    public class AssigneeWorkTimePerDateOverwrite
    {
        public TaskAssigneeOption Assignee { get; set; }
        public int AssigneeId { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public DateTime Date { get; set; }
        public int Id { get; set; }
        public int MinutesPerDay { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
    }
}
