/*
 * Immutable records for a filtered table list: a company, a match count, a note and per-table
 * summaries.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

public sealed record TableListing(
    string Company,
    int Matching,
    string Note,
    IReadOnlyList<TableSummary> Tables);

/// <summary>
/// A summary gives only a column count, where TableDescription holds full column descriptions.
/// </summary>
public sealed record TableSummary(
    string Name,
    string Category,
    long Rows,
    int Columns,
    IReadOnlyList<string> ExtendedBy,
    string OwnedByApp);
