/*
 * One DMR import requisition, as listed in DmrImportOperationPageResult.Entries and shown by Id in
 * the debugger. CreatedAt, UpdatedAt and State are non-nullable, while the start and completion
 * times, ErrorCount, Status and TotalRecords are nullable and stay null until set.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Dmr.Web.ServiceClients;

[DebuggerDisplay("DmrImportRequisition Id={Id}")]
public class DmrImportRequisition
{
    public DateTimeOffset? CompletedAt { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public string Error { get; set; }
    public int? ErrorCount { get; set; }
    public string ErrorDetails { get; set; }
    public string FileName { get; set; }
    public int Id { get; set; }
    public DateTimeOffset? StartedAt { get; set; }
    public BackgroundWorkerRequisitionState State { get; set; }
    public DmrImportState? Status { get; set; }
    public int? TotalRecords { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }
}
