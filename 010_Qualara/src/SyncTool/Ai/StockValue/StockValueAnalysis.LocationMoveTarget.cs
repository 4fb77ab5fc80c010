/*
 * Chooses where stock moves to for a row's item, either a fixed fallback location or the
 * best-ranked candidate location for that item, and tests whether a row sits at the move's source
 * location.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Ai.StockValue;

public sealed partial class StockValueAnalysis
{
    private sealed partial class LocationMove
    {
        /// <summary>
        /// Picks the location stock moves to for the row's item; returns null when no candidate
        /// location is known for that item.
        /// </summary>
        internal string ResolveTargetLocation(FileRow r)
        {
            // The fixed strategy returns the fallback even when the item has no candidates; the
            // strategy comparison is case-sensitive.
            if (strategy == "fixed")
            {
                return fallback;
            }
            if (!candidatesByItem.TryGetValue(rowKey(r), out List<(string, decimal)> candidates) || candidates.Count == 0)
            {
                return null;
            }
            // "moststock" ranks by quantity, highest first; any other strategy ranks by priority,
            // lowest first, with unlisted locations last (int.MaxValue), then by quantity. Ties
            // fall to name, ignoring case. Example: A (priority 2, quantity 10) beats B (no
            // priority, quantity 50) unless the strategy is moststock.
            IOrderedEnumerable<(string, decimal)> ordered = strategy == "moststock"
                ? candidates.OrderByDescending(((string, decimal) c) => c.Item2)
                    .ThenBy(((string, decimal) c) => c.Item1, StringComparer.OrdinalIgnoreCase)
                : candidates.OrderBy(((string, decimal) c) => priorityByLocation.GetValueOrDefault(c.Item1, int.MaxValue))
                    .ThenByDescending(((string, decimal) c) => c.Item2)
                    .ThenBy(((string, decimal) c) => c.Item1, StringComparer.OrdinalIgnoreCase);
            return ordered.First().Item1;
        }

        internal bool IsFromLocation(FileRow r)
        {
            // The row's location is trimmed before a case-insensitive comparison.
            return string.Equals(r.Location?.Trim(), from, StringComparison.OrdinalIgnoreCase);
        }
    }
}
