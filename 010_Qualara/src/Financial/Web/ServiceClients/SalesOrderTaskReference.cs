/*
 * Links a scheduling task to a sales order, with its dates, assignee, state id and the Scheduling
 * TaskStateKind. IsMain and IsForWorkLogs are separate flags.
 */
using System.Diagnostics;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderTaskReference Id={Id}")]
    public class SalesOrderTaskReference
    {
        public int? AssigneeUserId { get; set; }

        /// <summary>
        /// CompletedAt and InProgressAt are nullable timestamps kept apart from TaskStateKind; this
        /// class does not derive one from the other.
        /// </summary>
        public DateTimeOffset? CompletedAt { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public int Id { get; set; }

        public DateTimeOffset? InProgressAt { get; set; }

        public bool IsFloating { get; set; }

        public bool IsForWorkLogs { get; set; }

        public bool IsMain { get; set; }

        public int SalesOrderId { get; set; }

        public DateTimeOffset? StartDate { get; set; }

        public int TaskId { get; set; }

        public int TaskStateId { get; set; }

        public TaskStateKind? TaskStateKind { get; set; }

        public int TaskTypeId { get; set; }
        public string? Title { get; set; }
    }
}
