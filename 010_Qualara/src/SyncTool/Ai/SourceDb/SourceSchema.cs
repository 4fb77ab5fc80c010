namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// What we have learned about a place we read data from, such as Business Central's SQL database.
/// Like the conversion specs, a remembered table is a *claim* — it says which data we trust, not that
/// the data is right today; only reading again (introspection, or the source's own metadata) makes it current.
/// </summary>
public sealed record SourceSchema(
    string Database,
    IReadOnlyList<string> Companies,
    IReadOnlyList<SourceTable> Tables,
    int MetadataTables)
{
    /// <summary>
    /// Company names compare ignoring case, so "SEK" and "sek" select the same tables.
    /// </summary>
    public IEnumerable<SourceTable> TablesOf(string company) =>
        Tables.Where(it => string.Equals(it.Company, company, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Returns null when either the company or the table is unknown; if two names differ only by
    /// case, the first one wins.
    /// </summary>
    public SourceTable? Find(string company, string table) =>
        TablesOf(company).FirstOrDefault(it => string.Equals(it.Name, table, StringComparison.OrdinalIgnoreCase));
}

/// <summary>One user table in one company. <paramref name="Name"/> is the physical NAV name, spaces and all: <c>SEK$Currency Exchange Rate</c>.</summary>
public sealed record SourceTable(
    string Company,
    string Name,
    TableCategory Category,
    long RowCount,
    IReadOnlyList<TablePart> Parts,
    IReadOnlyList<SourceColumn> Columns)
{
    /// <summary>The table's own columns, in key order — the part that identifies a row.</summary>
    public IReadOnlyList<SourceColumn> KeyColumns =>
        Columns.Where(it => it.KeyOrdinal is not null).OrderBy(it => it.KeyOrdinal).ToList();

    /// <summary>The first of the table's parts.</summary>
    public TablePart BasePart => Parts[0];
}
