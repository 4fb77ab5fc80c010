/*
 * Splits a chunk's ids three ways: skipped ids are every id that appears in neither the processed
 * nor the failed list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract.BulkOperations.Models;

public class ChunkProcessingResult
{
    public ChunkProcessingResult(IList<int> allIds, IList<int> processedIds, IList<int>? sourceFailedIds = null)
    {
        ProcessedIds = processedIds;

        // A null failed list becomes empty, so the Except below has a sequence to work on.
        var failedIds = sourceFailedIds ?? new List<int>();
        FailedIds = failedIds;

        // Except also removes duplicates: ids [1,2,2,3], processed [1] and no failures give
        // skipped [2,3].
        SkippedIds = allIds
            .Except(processedIds)
            .Except(failedIds)
            .ToList();
    }

    public IList<int> ProcessedIds { get; init; }

    public IList<int> SkippedIds { get; init; }

    public IList<int> FailedIds { get; init; }
}
