using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// One extract as the rest of the system sees it.
/// </summary>
public sealed record ExtractedFile(
    string FileName,
    string Purpose,
    string SaperaAction,
    IReadOnlyList<string> SourceTables,
    long Rows,
    double Seconds,
    IReadOnlyList<ExtractedColumn> Columns,
    string? Error,
    string? LoginUnit = null,
    IReadOnlyList<string>? Fixes = null,
    string? Phase = null);

/// <summary>
/// OptionTexts lists the option captions for an option column.
/// </summary>
public sealed record ExtractedColumn(
    string Name,
    string SourceColumn,
    string Caption,
    string Type,
    IReadOnlyList<string> OptionTexts);
