/*
 * One Dmr import run: file name, times for creation, start, completion and update, progress state,
 * record and error counts, and error text.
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
    public string? Error { get; set; }
    public int? ErrorCount { get; set; }
    public string? ErrorDetails { get; set; }
    public string? FileName { get; set; }
    public int Id { get; set; }
    public DateTimeOffset? StartedAt { get; set; }
    /// <summary>
    /// Two separate state fields: a background-worker state that is always set, and a nullable
    /// import-specific status.
    /// </summary>
    public BackgroundWorkerRequisitionState State { get; set; }
    public DmrImportState? Status { get; set; }
    public int? TotalRecords { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }
}
