/*
 * Records time tracked by one user in an organizational unit, optionally linked to a task, an hour
 * product or a sales order, with a description, started and completed flags, a total in seconds
 * and its list of intervals.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("TimeTracker Id={Id}")]
    public class TimeTracker
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public string? Description { get; set; }

        public int? HourProductId { get; set; }

        public int Id { get; set; }
        public IList<TimeTrackerInterval> Intervals { get; set; }
        public bool IsCompleted { get; set; }
        public bool IsStarted { get; set; }
        public int OrganizationalUnitId { get; set; }

        public SalesOrder? SalesOrder { get; set; }

        public int? TaskId { get; set; }
        public int TrackedSeconds { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
        public int UserId { get; set; }

        public TimeTracker()
        {
            // Intervals starts as an empty list, so a new tracker has no intervals rather than
            // null.
            Intervals = new List<TimeTrackerInterval>();
        }
    }
}
