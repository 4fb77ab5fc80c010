using Microsoft.Data.SqlClient;

using DataTable = System.Data.DataTable;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// One field of a source table as described by the source database's own data dictionary.
/// <para>
/// A caption is the source's own label. A missing caption means the source hasn't labelled
/// that field and is kept as null.
/// </para>
/// </summary>
public sealed record ColumnDescription(
    string Name,
    string Type,
    string? Caption,
    int? Key,
    string? App,
    bool? System,
    IReadOnlyList<string>? Options,
    ColumnProfile? Profile);
