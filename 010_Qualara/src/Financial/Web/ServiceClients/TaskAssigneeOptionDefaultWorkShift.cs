/*
 * A work shift from StartTime to EndTime, with id and audit info; unlike TaskAssigneeOptionBreak,
 * an initializer need not set either time.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Time;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("TaskAssigneeOptionDefaultWorkShift Id={Id}")]
    public class TaskAssigneeOptionDefaultWorkShift
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public TimeOfDay EndTime { get; set; }

        public int Id { get; set; }

        public TimeOfDay StartTime { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
