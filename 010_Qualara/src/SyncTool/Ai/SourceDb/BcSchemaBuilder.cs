namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Assemble the clean schema: collapse BC's physical company tables into one
/// logical table per company, mark the per-record system columns, merge the
/// columns of the table's parts, and recover each option field's codes.
/// </summary>
public static class BcSchemaBuilder
{
    /// <summary>Per-record system columns BC adds to every table.</summary>
    private static readonly HashSet<string> SystemColumns = new(StringComparer.OrdinalIgnoreCase)
    {
        "timestamp", "$systemId", "$systemCreatedAt", "$systemCreatedBy", "$systemModifiedAt", "$systemModifiedBy",
    };

    public static SourceSchema Build(
        string database,
        IReadOnlyList<RawTable> rawTables,
        IReadOnlyList<string> companies,
        BcOptionCatalog options = null)
    {
        options ??= BcOptionCatalog.Empty;

        // Companies whose names map to the same SQL name are parsed as one company.
        var companySqlNames = companies.Select(BcTableName.ToSqlName).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        // When several companies share a SQL name, the first one is displayed.
        var displayCompany = companies.GroupBy(BcTableName.ToSqlName, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(it => it.Key, it => it.First(), StringComparer.OrdinalIgnoreCase);

        var parts = rawTables
            .Select(it => (Raw: it, Parsed: BcTableName.Parse(it.Name, companySqlNames)))
            .GroupBy(it => (Company: it.Parsed.Company?.ToUpperInvariant(), Table: it.Parsed.Table.ToUpperInvariant()))
            .Select(it => BuildTable(it.ToList(), displayCompany, options))
            .OrderBy(it => it.Company, StringComparer.OrdinalIgnoreCase)
            .ThenBy(it => it.Category)
            .ThenBy(it => it.Name, StringComparer.OrdinalIgnoreCase)
            .ToList();

        return new SourceSchema(database, companies, parts, options.TableCount);
    }

    private static SourceTable BuildTable(
        List<(RawTable Raw, BcTableName Parsed)> parts, IReadOnlyDictionary<string, string> displayCompany, BcOptionCatalog options)
    {
        // The base part comes first; the other parts follow in their original order.
        var baseIndex = BasePartIndex(parts);
        // The base part is put first so its columns win name clashes and it defines the table's
        // name, company and category.
        var ordered = new List<(RawTable Raw, BcTableName Parsed)> { parts[baseIndex] };
        ordered.AddRange(parts.Where((_, index) => index != baseIndex));

        var first = ordered[0].Parsed;
        var columns = new List<SourceColumn>();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var part in ordered)
        {
            var rawTable = part.Raw;
            var bcTable = part.Parsed;
            // Reference comparison marks every part other than the base as an extension part.
            var isSubC = !ReferenceEquals(rawTable, ordered[0].Raw);
            foreach (var raw in rawTable.Columns)
            {
                // The first part holding a name supplies the column; later same-named columns are
                // dropped case-insensitively.
                if (!seen.Add(raw.Name)) continue; // column already taken from an earlier part

                var system = SystemColumns.Contains(raw.Name);
                // Columns of the non-base parts may also resolve through the
                // extension fallback when the base table has no match.
                var field = system ? null : options.Field(bcTable.Table, raw.Name, isSubC);
                // Key ordinals come only from the base part, so extension columns never join the
                // primary key.
                columns.Add(new SourceColumn(
                    raw.Name, raw.SqlType, raw.MaxLength, raw.IsNullable,
                    isSubC ? null : raw.KeyOrdinal,
                    rawTable.Name, bcTable.AppId, system,
                    IsIntegerType(raw.SqlType) ? field?.Options : null,
                    field?.Caption));
            }
        }

        var parts2 = ordered.Select(it => new TablePart(it.Raw.Schema, it.Raw.Name, it.Parsed.AppId, it.Raw.RowCount)).ToList();
        return new SourceTable(
            first.Company is null ? null : displayCompany.GetValueOrDefault(first.Company, first.Company),
            first.Table,
            BcTableClassifier.Classify(first),
            parts2[0].RowCount,
            parts2,
            columns);
    }

    private static bool IsIntegerType(string sqlType) =>
        sqlType.Equals("int", StringComparison.OrdinalIgnoreCase)
        || sqlType.Equals("tinyint", StringComparison.OrdinalIgnoreCase)
        || sqlType.Equals("smallint", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Index of the part that defines the logical table: the part without an
    /// app ID, else the part of either of two known apps, else the part with
    /// the most columns.
    /// </summary>
    public static int BasePartIndex(IReadOnlyList<(RawTable Raw, BcTableName Parsed)> parts)
    {
        int? IndexWhere(Func<BcTableName, bool> predicate)
        {
            for (var index = 0; index < parts.Count; index++)
            {
                if (predicate(parts[index].Parsed)) return index;
            }
            return null;
        }
        // An ID-less part is the base table itself; failing that, the listed apps take precedence,
        // then the widest part.
        return IndexWhere(it => it.AppId is null)
            ?? IndexWhere(it => it.AppId == "437dbf0e-84ff-417a-965d-ed2bb9650972")
            ?? IndexWhere(it => it.AppId == "63ca2fa4-4f03-4f2b-a480-172fef340d3f")
            ?? parts.Select((it, index) => (Count: it.Raw.Columns.Count, Index: index)).OrderByDescending(it => it.Count).First().Index;
    }
}
