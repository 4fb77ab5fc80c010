/*
 * Immutable records describe a target action's columns and parameters, a delimited source file's
 * layout with sample rows, and a copy outcome.
 */
namespace Qualara.SyncTool.Ai;

public sealed record TargetSchema(
    string ActionName,
    IReadOnlyList<TargetColumn> Columns,
    IReadOnlyList<TargetParameter> Parameters);

/// <summary>
/// SampleRows holds one column-to-value map per sampled row.
/// </summary>
public sealed record SourceFileInfo(
    string Path,
    string FileType,
    string Delimiter,
    bool FirstRowIsHeader,
    IReadOnlyList<string> Columns,
    IReadOnlyList<IReadOnlyDictionary<string, string>> SampleRows);

public sealed record CopyCategoryAccountsResult(
    string Source,
    IReadOnlyList<string> Copied,
    IReadOnlyList<string> Failed,
    IReadOnlyList<string> UnknownUnits,
    IReadOnlyList<string> AvailableUnits);
