/*
 * Immutable records that carry the result of comparing stock value with FIFO value, with per-entry
 * rows and per-location totals.
 */
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Qualara.Core;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>
/// ProductId and ProductLocationId are nullable, so a result can carry identifiers without resolved
/// ids.
/// </summary>
public sealed record FifoDivergenceResult(
    bool Found,
    string ProductIdentifier,
    string LocationIdentifier,
    int? ProductId,
    int? ProductLocationId,
    string DivergenceDate,
    decimal FinalStockValue,
    decimal FinalFifoValue,
    decimal FinalDiff,
    IReadOnlyList<FifoDivergenceEntry> Drivers,
    bool NeedsLocation,
    IReadOnlyList<FifoDivergenceLocation> Locations,
    string? Error
);

/// <summary>
/// Dates are kept as strings, not DateTime.
/// </summary>
public sealed record FifoDivergenceEntry(
    int StockEntryId,
    string StockDate,
    decimal Count,
    decimal CostPrice,
    decimal RunningStockValue,
    decimal RunningFifoValue,
    decimal RunningDiff,
    decimal DiffDelta
);

/// <summary>
/// One row per location, with its own totals and entry count.
/// </summary>
public sealed record FifoDivergenceLocation(
    int LocationId,
    string LocationName,
    decimal StockValue,
    decimal FifoValue,
    decimal Diff,
    int EntryCount
);
