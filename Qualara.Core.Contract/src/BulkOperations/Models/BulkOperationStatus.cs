/*
 * Mutable progress snapshot of one bulk operation: its state, its total count, and its processed,
 * failed and skipped counts.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.BulkOperations.Models;

[PublicModel]
public class BulkOperationStatus
{
    public int OperationId { get; set; }

    public BulkOperationState State { get; set; }

    public int TotalCount { get; set; }

    public int ProcessedCount { get; set; }

    public int FailedCount { get; set; }

    public int SkippedCount { get; set; }
}
