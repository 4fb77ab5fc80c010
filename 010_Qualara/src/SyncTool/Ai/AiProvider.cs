using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Result of the conversion setup: whether it was done and a message to show the user.
/// </summary>
public sealed record ConversionSetupResult(bool Done, string Message);
/// <summary>
/// One line of a draft stock take: the source entry, its product, serial number and barcode,
/// the count, the cost price, the stock date, when it was created and any problem found.
/// </summary>
public sealed record StockDraftLine(
    int EntryId,
    string Product,
    string SerialNumber,
    string Barcode,
    decimal Count,
    decimal CostPrice,
    string StockDate,
    string CreatedAt,
    string Problem);
/// <summary>
/// Result of building a stock take draft: the draft code, how many unbooked lines it carries
/// and their value, how many lines already match, the lines themselves and a note.
/// </summary>
public sealed record StockDraftLinesResult(
    string Draft,
    int UnbookedLines,
    decimal UnbookedValue,
    int Matching,
    IReadOnlyList<StockDraftLine> Lines,
    string Note);
/// <summary>
/// The financial year around a date: the start and end, a label for its kind, how many
/// accounting periods there are and how many of those are already closed.
/// </summary>
public sealed record FinancialYearInfo(string Start, string End, string Kind, int Periods, int ClosedPeriods);
/// <summary>
/// Result of a run: whether it succeeded, a summary, any errors and, optionally, the
/// comparison file that was produced.
/// </summary>
public sealed record RunResult(bool Ok, string Summary, IReadOnlyList<string> Errors, string? ComparisonFile = null);
/// <summary>
/// One row of the source spreadsheet that was dropped before comparison, and why.
/// </summary>
public sealed record ComparisonRowIssue(string Identifier, string Message);
