/*
 * Tracks one end-of-year request as a background work item: who asked, for which period and unit,
 * its state and timestamps, and, on failure, the error with the account or unit involved.
 */
using Qualara.Core.Contract.WorkQueues;
using System;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("PerformEndOfYearRequisition Id={Id}")]
    public class PerformEndOfYearRequisition
    {
        public DateTimeOffset CreatedAt { get; set; }
        public int? DeletedAccountId { get; set; }
        public EndOfYearOperation EndOfYearOperation { get; set; }
        public int? EndOfYearOperationId { get; set; }
        public string Error { get; set; }
        public int? FailedAccountId { get; set; }
        public int? FailedOrganizationalUnitId { get; set; }
        public required int FinancialPeriodId { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Required yet nullable: an initializer must set it explicitly, and null is an allowed
        /// value.
        /// </summary>
        public required int? OrganizationalUnitId { get; set; }
        public required int RequestedByUserId { get; set; }
        /// <summary>
        /// Null until a result kind is assigned.
        /// </summary>
        public PerformEndOfYearRequisitionResultKind? ResultKind { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }

    }
}
