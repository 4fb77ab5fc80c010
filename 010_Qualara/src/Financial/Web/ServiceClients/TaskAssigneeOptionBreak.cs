/*
 * A break given by a start and an end TimeOfDay, both required in the initializer, with an id and
 * audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Time;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("TaskAssigneeOptionBreak Id={Id}")]
    public class TaskAssigneeOptionBreak
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public required TimeOfDay EndTime { get; set; }

        public int Id { get; set; }

        public required TimeOfDay StartTime { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
