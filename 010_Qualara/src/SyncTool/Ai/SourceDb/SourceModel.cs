namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>One code of a BC option or enum field: its stored number, its name and (when known) its Danish caption.</summary>
public sealed record OptionValue(int Ordinal, string Text, string? Caption = null);

/// <summary>
/// One physical SQL table of a logical table: the base table or one app's extension table (<c>…$&lt;app id&gt;</c>).
/// <paramref name="SqlName"/> is the table's name in SQL, <paramref name="AppId"/> the extension's app (null for the base).
/// </summary>
public sealed record TablePart(string Schema, string SqlName, string? AppId, long RowCount)
{
    /// <summary>The part as it is written in SQL: <c>[dbo].[CRONUS$Customer]</c>.</summary>
    public string QuotedName => $"[{Schema.Replace("]", "]]")}].[{SqlName.Replace("]", "]]")}]";
}

/// <summary>
/// One column of a logical table. <paramref name="KeyOrdinal"/> is its place in the primary key (base part only),
/// <paramref name="PartSqlName"/> the part it is read from, <paramref name="Options"/> the codes of an option field.
/// </summary>
public sealed record SourceColumn(
    string Name,
    string SqlType,
    int MaxLength,
    bool IsNullable,
    int? KeyOrdinal,
    string PartSqlName,
    string? AppId,
    bool IsSystem,
    IReadOnlyList<OptionValue>? Options,
    string? Caption);

/// <summary>A column as SQL Server describes it (sys.columns), before it is assigned to a logical table.</summary>
public sealed record RawColumn(string Name, string SqlType, int MaxLength, bool IsNullable, int? KeyOrdinal);

/// <summary>A table as SQL Server describes it: schema, name, row count and columns in column order.</summary>
public sealed record RawTable(string Schema, string Name, long RowCount, IReadOnlyList<RawColumn> Columns);

/// <summary>
/// What a sample of a column's values looks like: how many were read, empty and distinct, the most frequent values
/// (with their counts) and the smallest and largest.
/// </summary>
public sealed record ColumnProfile(int Sampled, int Empty, int Distinct, IReadOnlyList<string> Frequent, string? Min, string? Max);
