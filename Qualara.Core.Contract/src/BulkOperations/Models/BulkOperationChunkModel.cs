/*
 * Chunk of entity ids that collects outcomes. Each applied ChunkProcessingResult appends its
 * processed, skipped and failed ids to the matching lists.
 */
using System.Collections.Generic;

namespace Qualara.Core.Contract.BulkOperations.Models;

public class BulkOperationChunkModel
{
    public required List<int> EntityIds { get; init; }

    public int Count { get; init; }

    public List<int> ProcessedIds { get; init; } = new List<int>();

    public List<int> SkippedIds { get; init; } = new List<int>();

    public List<int> FailedIds { get; init; } = new List<int>();

    /// <summary>
    /// Appends rather than replaces, so applying the same result twice duplicates ids.
    /// </summary>
    public void ApplyProcessingResult(ChunkProcessingResult processingResult)
    {
        ProcessedIds.AddRange(processingResult.ProcessedIds);
        SkippedIds.AddRange(processingResult.SkippedIds);
        FailedIds.AddRange(processingResult.FailedIds);
    }
}
