/*
 * Reports one template run: a result code, a closed-period posting flag, and nullable draft source
 * flow id, occurrence date, financial date and first open date, all of which must be assigned.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class RunRecurringAppendixResult
{
    public required int? DraftSourceFlowId { get; set; }
    /// <summary>Financial date of the occurrence when a draft exists.</summary>
    public required DateTime? FinancialDate { get; set; }
    public required DateTime? FirstOpenDate { get; set; }
    public required bool IsPostingInClosedPeriodAllowed { get; set; }
    public required DateTime? OccurrenceDate { get; set; }
    public required RunRecurringAppendixResultCode ResultCode { get; set; }
}
