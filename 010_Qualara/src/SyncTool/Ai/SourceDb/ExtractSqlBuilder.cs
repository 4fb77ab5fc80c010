using System.Globalization;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Builds the one query behind an extraction file out of the source schema: a table file's select is made of its
/// columns, its key order and its option decodings; a query file's SQL has its {{ Table }} placeholders resolved to
/// the company's tables and {{ Cutoff }}, {{ FiscalYearStart }} and {{ LoadedUntil }} filled in from the brief.
/// </summary>
public sealed class ExtractSqlBuilder
{
    /// <param name="company"> The company the files belong to, for slices on a multi-company Navision database; null otherwise.</param>
    public ExtractSqlBuilder(SourceSchema schema, string? company, ExtractBrief? brief = null)
    {
        _schema = schema;
        _company = company;
        _brief = brief;
    }

    public const string Cutoff = "Cutoff", FiscalYearStart = "FiscalYearStart", LoadedUntil = "LoadedUntil";

    /// <summary>
    /// Stands for {{ LoadedUntil }} when the brief has no high-water mark yet: the earliest date a SQL Server datetime
    /// holds, so a delta query reads everything, as a first load should.
    /// </summary>
    private const string NothingLoaded = "1753-01-01";

    /// <summary>{{ Name }}: a table name, or one of the values the brief decides.</summary>
    private static readonly Regex Placeholder = new(@"\{\{\s*([^{}]+?)\s*\}\}", RegexOptions.Compiled);

    /// <summary>The placeholders filled with a date from the brief rather than with a table.</summary>
    private static readonly HashSet<string> ValueNames = new(StringComparer.OrdinalIgnoreCase) { Cutoff, FiscalYearStart, LoadedUntil };

    /// <summary>What stands where an alias may: the next word or opening bracket after a table placeholder, or nothing at all.</summary>
    private static readonly Regex NextWord = new(@"\G\s*(?<word>\[|[A-Za-z_][A-Za-z0-9_]*)?", RegexOptions.Compiled);

    /// <summary>Keywords that may follow a table placeholder without being its alias.</summary>
    private static readonly HashSet<string> NotAnAlias = new(StringComparer.OrdinalIgnoreCase) { "WHERE", "GROUP", "ORDER", "HAVING", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "ON", "UNION", "EXCEPT", "INTERSECT", "OPTION", "FOR" };

    private readonly SourceSchema _schema;
    private readonly string? _company;
    private readonly ExtractBrief? _brief;

    /// <summary>The company's table with that name, or the database's when the company has none of it. </summary>
    public SourceTable Table(string name) =>
        _schema.Find(_company, name) ?? _schema.Find(null, name) ??
        throw new KeyNotFoundException($"No table '{name}' in {(_company is null ? "the database" : "company '" + _company + "'")}.");

    /// <summary>A file's SQL with its table placeholders resolved and the brief's values filled in; a joined table source gets the table's name as alias unless one follows.</summary>
    public string Expand(string sql) => Placeholder.Replace(sql, match =>
    {
        // Date names are checked before table lookup, so a table called Cutoff can never be
        // reached through a placeholder.
        if (ValueNames.Contains(match.Groups[1].Value))
        {
            // The value is quoted as a literal only after Value has reparsed it, so only digits
            // and dashes ever sit inside the quotes.
            return "'" + Value(match.Groups[1].Value) + "'";
        }

        var table = Table(match.Groups[1].Value);
        var source = TableSource(table);
        // Only a joined source, which starts with an open paren, needs an alias: SQL Server
        // rejects a derived table without one. A plain table name is left bare, so a query that
        // reads [Item] without an alias can still write [Item].[No_]. The alias is the logical
        // table name quoted, so "Sales Header" becomes [Sales Header].
        return source.StartsWith('(') && !HasAlias(sql, match.Index + match.Length) ? source + " " + Quote(table.Name) : source;
    });

    /// <summary>A file's SQL with <em>only</em> the brief's values filled in: any other placeholder stays as written.</summary>
    public string ExpandValues(string sql) => Placeholder.Replace(sql, match =>
        ValueNames.Contains(match.Groups[1].Value) ? "'" + Value(match.Groups[1].Value) + "'" : match.Value);

    /// <summary>
    /// A brief's date, validated as yyyy-MM-dd rather than pasted, so a value that is not a date never reaches the database.
    /// LoadedUntil falls back to the earliest date when the brief has none, so such a run reads everything, as a first run does.
    /// </summary>
    private string Value(string name)
    {
        // An empty high-water mark is only ever an error for Cutoff and FiscalYearStart;
        // LoadedUntil takes the earliest date instead.
        if (string.Equals(name, LoadedUntil, StringComparison.OrdinalIgnoreCase) && string.IsNullOrWhiteSpace(_brief?.LoadedUntil))
        {
            return NothingLoaded;
        }

        // Any name not matched here is FiscalYearStart, because ValueNames holds only these three
        // names.
        var raw = string.Equals(name, Cutoff, StringComparison.OrdinalIgnoreCase) ? _brief?.CutoffDate
            : string.Equals(name, LoadedUntil, StringComparison.OrdinalIgnoreCase) ? _brief?.LoadedUntil
            : _brief?.FiscalYearStart;
        if (string.IsNullOrWhiteSpace(raw))
        {
            // The four braces on each side give two literal braces in the interpolated string, so
            // the message names the placeholder as written, such as {{Cutoff}}.
            throw new InvalidOperationException(
                $"{{{{{name}}}}} needs the brief's {(name.Equals(Cutoff, StringComparison.OrdinalIgnoreCase) ? "cutoffDate" : "fiscalYearStart")} (set_brief).");
        }

        // Parsing and reformatting normalise the text too: " 2024-01-05 " reaches SQL as
        // 2024-01-05, and a well-formed but impossible date such as 2024-02-30 is refused.
        return DateOnly.TryParseExact(raw.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
            ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
            : throw new InvalidOperationException($"The brief's date '{raw}' must be yyyy-MM-dd.");
    }

    /// <summary>
    /// Whether an alias follows a replaced table reference: a bracketed or plain word that is not a keyword.
    /// A keyword stands after a reference that has no alias of its own.
    /// </summary>
    private static bool HasAlias(string sql, int position) =>
        NextWord.Match(sql, position).Groups["word"] is { Success: true } word && !NotAnAlias.Contains(word.Value);

    /// <summary>
    /// The tables a file reads: the fixed set of a postingSetup file, the {{ ... }} tables a query file's SQL names, or a table file's own table.
    /// Each name is given once, however often the SQL names it.
    /// </summary>
    public static IEnumerable<string> ReferencedTables(ExtractFile file)
    {
        if (file.IsPostingSetup())
        {
            return ["Item", "General Posting Setup", "Inventory Posting Setup", "Gen_ Product Posting Group", "Inventory Posting Group", "Item Category"];
        }

        // A date name is not a table, so it is left out here just as Expand leaves it out;
        // Distinct keeps its default case-sensitive comparison, so "Item" and "item" count as two.
        return file.IsQuery()
            ? Placeholder.Matches(file.Query).Select(match => match.Groups[1].Value).Where(name => !ValueNames.Contains(name)).Distinct()
            : string.IsNullOrWhiteSpace(file.Table) ? [] : new[] { file.Table! };
    }

    /// <summary>
    /// A table for SQL Server: a single part is just its name; a table split into extension parts is a subquery that
    /// left-joins each part to the base part on every key column, taking from each part the columns it holds.
    /// </summary>
    public static string TableSource(SourceTable table)
    {
        if (table.Parts.Count == 1)
        {
            return table.BasePart.QuotedName;
        }

        var key = table.KeyColumns.Select(column => column.Name).ToList();
        if (key.Count == 0)
        {
            // The base part keeps its own name here, so Expand adds no alias, just as for a single
            // part.
            return table.BasePart.QuotedName; // With no key the parts cannot be lined up row for row, so only the base part is read.
        }

        // The base part gives every column it holds; each extension part adds only the columns
        // recorded as its own, so shared key columns are never selected twice.
        var selects = new List<string> { "p0.*" };
        var joins = new List<string>();
        for (var index = 1; index < table.Parts.Count; index++)
        {
            var part = table.Parts[index];
            var alias = $"p{index}";
            selects.AddRange(table.Columns.Where(column => column.PartSqlName == part.SqlName).Select(column => $"{alias}.{Quote(column.Name)}"));
            // Every key column is matched, so with a two-column key each part joins on both
            // columns, and a base row with no extension row still appears with nulls.
            var on = string.Join(" AND ", key.Select(name => $"{alias}.{Quote(name)} = p0.{Quote(name)}"));
            joins.Add($"LEFT JOIN {part.QuotedName} {alias} ON {on}");
        }

        return $"(SELECT {string.Join(", ", selects)} FROM {table.BasePart.QuotedName} p0 {string.Join(" ", joins)})";
    }

    /// <summary>The file's delta query when the brief has a high-water mark and the file has a delta query; its full query otherwise.</summary>
    public string QueryFor(ExtractFile file) =>
        string.IsNullOrWhiteSpace(_brief?.LoadedUntil) || string.IsNullOrWhiteSpace(file.DeltaQuery) ? file.Query : file.DeltaQuery!;

    /// <summary>
    /// A query file's query, expanded, with its decodes taken from the source columns it names.
    /// A table file's, built out of its columns.
    /// A postingSetup file has no single query at all.
    /// </summary>
    public ExtractQuery Build(ExtractFile file)
    {
        if (file.IsPostingSetup())
        {
            throw new ArgumentException("A postingSetup file is written by analyze_posting_setup, not by a query.");
        }

        if (file.IsQuery())
        {
            // A decode names its source as Table.Column; the last dot separates the table from the column.
            var decoders = new Dictionary<string, IReadOnlyList<OptionValue>>(StringComparer.OrdinalIgnoreCase);
            foreach (var (column, reference) in file.Decode)
            {
                var dot = reference.LastIndexOf('.');
                // A dot at position 0 or no dot at all leaves no table name. Because the last dot
                // splits, "Sales Line.No_" gives table "Sales Line", and a table name holding dots
                // still works.
                if (dot <= 0)
                {
                    throw new ArgumentException($"decode '{column}': write the source as Table.Column.");
                }

                var options = Column(Table(reference[..dot]), reference[(dot + 1)..]).Options;
                // A column with no options is left out of the decoders, so its raw value passes
                // through.
                if (options is { Count: > 0 })
                {
                    decoders[column] = options;
                }
            }

            // The delta query is chosen before expansion, so only a delta run ever reaches
            // LoadedUntil with a real mark.
            return new ExtractQuery(Expand(QueryFor(file)), decoders, Columns: null) { IdentifierColumns = file.IdentifierColumns.ToHashSet(StringComparer.OrdinalIgnoreCase) };
        }

        var table = Table(file.Table!);
        var picked = file.Columns.Count > 0
            ? file.Columns.Select(it => (it, column: Column(table, it.Source!))).ToList() // A column the reader named must be there; one that isn't fails the sync rather than skewing its read.
            : table.Columns.Where(it => !it.IsSystem).Select(it => (it: new ExtractColumn { Source = it.Name }, column: it)).ToList();

        var select = string.Join(", ", picked.Select(it => "t." + Quote(it.column.Name) + " AS " + Quote(it.it.OutputName())));
        var sql = $"SELECT {select} FROM {TableSource(table)} t";
        if (!string.IsNullOrWhiteSpace(file.Filter))
        {
            // Only the brief's dates are filled in a filter; a table placeholder there is left as
            // written.
            sql += " WHERE " + ExpandValues(file.Filter!);
        }

        // Ordered by the file's own order, or else by the key when there is one, so every run reads the rows in the same order.
        sql += string.IsNullOrWhiteSpace(file.OrderBy)
            ? table.KeyColumns.Count > 0 ? " ORDER BY " + string.Join(", ", table.KeyColumns.Select(it => "t." + Quote(it.Name))) : ""
            : " ORDER BY " + file.OrderBy;

        // A column marked Raw keeps its stored value, so it gets neither a decoder nor an option
        // list.
        var decodes = picked.Where(it => !it.it.Raw && it.column.Options is { Count: > 0 }).ToDictionary(it => it.it.OutputName(), it => it.column.Options!, StringComparer.OrdinalIgnoreCase);
        var columns = picked.Select(it => new ExtractedColumn(
            it.it.OutputName(), it.column.Name, it.column.Caption, it.column.SqlType,
            it.it.Raw || it.column.Options is null or { Count: 0 } ? null : it.column.Options.Select(option => $"{option.Ordinal}={option.Text}").ToList())).ToList();
        return new ExtractQuery(sql, decodes, columns)
        {
            IdentifierColumns = picked.Where(it => string.Equals(it.it.Transform, "saperaIdentifier", StringComparison.OrdinalIgnoreCase)).Select(it => it.it.OutputName()).ToHashSet(StringComparer.OrdinalIgnoreCase),
        };
    }

    /// <summary>How many rows a SQL produces: its outer ORDER BY is dropped first, because an ordering is pointless while counting and is an error in a subquery.</summary>
    public static string CountSql(string sql) => "SELECT COUNT_BIG(*) FROM (" + StripOrderBy(sql) + ") counted";

    /// <summary>A SQL's first rows: its outer ORDER BY is dropped first, as it is an error in a subquery.</summary>
    public static string TopSql(string sql, int rows) => $"SELECT TOP ({rows}) * FROM ({StripOrderBy(sql)}) limited";

    /// <summary>
    /// Doubling a closing bracket keeps a name such as a]b inside one identifier: [a]]b].
    /// </summary>
    public static string Quote(string identifier) => "[" + identifier.Replace("]", "]]") + "]";

    private static SourceColumn Column(SourceTable table, string name) =>
        table.Columns.FirstOrDefault(column => string.Equals(column.Name, name, StringComparison.OrdinalIgnoreCase))
        ?? throw new KeyNotFoundException($"Table '{table.Name}' has no column '{name}' (SQL names: \"No_\" for \"No.\").");

    /// <summary>
    /// The last ORDER BY of a statement, searched right to left; it is dropped only when no close paren follows it, so an
    /// ORDER BY inside a subquery or a window function stays and a statement with none passes through unchanged.
    /// </summary>
    private static readonly Regex OrderBy = new(@"\s+ORDER\s+BY\s", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.RightToLeft);
    private static string StripOrderBy(string sql)
    {
        var order = OrderBy.Match(sql);
        // The match must start past index 0 because the pattern needs whitespace before ORDER; any
        // close paren after it means this ORDER BY sits inside a subquery, an OVER clause or a
        // function call, so the statement is returned whole. A string literal holding a paren
        // after the clause also keeps it.
        return order.Success && order.Index > 0 && sql.IndexOf(')', order.Index) < 0 ? sql[..order.Index] : sql;
    }
}

/// <param name="Sql">The statement to run.</param>
/// <param name="Decoders">Output column → its option values, applied while reading.</param>
/// <param name="Columns">Null for a query file.</param>
/// <param name="IdentifierColumns">The columns marked saperaIdentifier.</param>
public sealed record ExtractQuery(string Sql, IReadOnlyDictionary<string, IReadOnlyList<OptionValue>> Decoders, IReadOnlyList<ExtractedColumn>? Columns)
{
    public IReadOnlySet<string> IdentifierColumns { get; init; } = new HashSet<string>();
}
