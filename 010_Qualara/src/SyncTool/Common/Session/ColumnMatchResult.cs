namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// One destination column paired with one source column because their names are alike,
/// with the quality of that match.
/// </summary>
public sealed record ColumnMatch(string DestinationColumn, string SourceColumn, ColumnMatchQuality Quality);

/// <summary>
/// The column pairing for one rule: the matches in destination order, and the destination
/// columns for which several source columns could belong.
/// </summary>
/// <param name="Matches">Destination column order, each with its chosen source column (if any).</param>
/// <param name="Ambiguous">Destination column to source columns, either of which could belong.</param>
public sealed record ColumnMatchResult(
    IReadOnlyList<ColumnMatch> Matches,
    IReadOnlyDictionary<string, IReadOnlyList<string>> Ambiguous);
