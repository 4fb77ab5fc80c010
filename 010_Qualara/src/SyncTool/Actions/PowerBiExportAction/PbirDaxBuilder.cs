/*
 * Turns one report page, read as JSON tokens, into a DAX query per exportable visual plus a list
 * of warnings. BuildPage first gathers filters that apply to the whole page: the caller's extra
 * filters and the report and page filters. It also gathers each slicer's selection and the
 * NoFilter interactions. It then walks the table and card visuals in reading order, and
 * BuildVisualQuery maps each one's projections and own filters into arguments that Assemble
 * composes into EVALUATE SELECTCOLUMNS(SUMMARIZECOLUMNS(...)), with an optional FILTER and ORDER
 * BY. Relative dates are resolved against the day fixed in the constructor. An untranslatable
 * visual becomes a warning, while an untranslatable report, page or slicer filter throws
 * InvalidOperationException out of BuildPage.
 */
using System.Globalization;
using System.Text;
using Qualara.Core.Contract.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualara.SyncTool.Actions.PowerBiExportAction;

/// <summary>
/// Builds DAX queries from a report definition, so the export needs no local copy of the
/// semantic model.
///
/// Only tables, matrices and cards are exported. A table's fields become SUMMARIZECOLUMNS
/// group-by columns; a card contributes only its values. Slicer selections apply as ordinary
/// column filters; every other visual is skipped.
/// </summary>
public sealed class PbirDaxBuilder
{
    /// <summary>
    /// Every `Now` in a relative date filter resolves to this day, so all queries built by one
    /// instance agree on what "today" is.
    /// </summary>
    private readonly DateTime _today;

    public PbirDaxBuilder(DateTime today)
    {
        // The time of day is dropped so that day, week, month and year intervals start at
        // midnight; a value at 14:30 becomes 00:00 of the same day.
        _today = today.Date;
    }

    /// <param name="extraFilterTables">Filter expressions that apply to every visual of the page
    /// in addition to the report's own filters.</param>
    public PageExportPlan BuildPage(
        PbirReportDefinition report,
        PbirPage page,
        IReadOnlyList<string> extraFilterTables)
    {
        var warnings = new List<string>();
        var tables = new List<VisualExportQuery>();
        var cards = new List<VisualExportQuery>();
        // Copied into a new list, so adding report and page filters never changes the caller's
        // list.
        var persistent = new List<string>(extraFilterTables);

        // Report- and page-level filters apply to every visual on that page. They are plain
        // column filters and replicate one-to-one.
        AddFilterConfig(persistent, aliases: null, report.Report?["filterConfig"], "report filter", warnings);
        // Untranslatable report or page filters throw InvalidOperationException here and abort the
        // whole page, unlike visual-level failures, which only skip one visual.
        AddFilterConfig(persistent, aliases: null, page.Page["filterConfig"], "page filter", warnings);

        // Slicers: the column where their selection is stored and, per visual named in
        // visualInteractions, whether that visual escapes it. One selection can therefore
        // constrain some visuals and not others.
        var slicers = page.Visuals
            .Where(it => _slicerVisualTypes.Contains(VisualType(it)))
            .Select(it => (Name: VisualName(it), Filters: SlicerFilters(it, warnings)))
            .ToList();
        // A set of (source, target) visual-name pairs with a missing name read as the empty
        // string; lookups compare the names ordinally and case-sensitively.
        var noFilter = ((page.Page["visualInteractions"] as JArray) ?? new JArray())
            .Where(it => string.Equals(it.Value<string>("type"), "NoFilter", StringComparison.OrdinalIgnoreCase))
            .Select(it => (Source: it.Value<string>("source") ?? "", Target: it.Value<string>("target") ?? ""))
            .ToHashSet();

        // Position sorts by y first and then x, so visuals come top to bottom and then left to
        // right; a visual without a position sorts as (0, 0).
        foreach (var visual in page.Visuals.OrderBy(Position))
        {
            var visualType = VisualType(visual);
            bool isTable = _tableVisualTypes.Contains(visualType);
            if (!isTable && !_cardVisualTypes.Contains(visualType))
            {
                continue;
            }

            // Only an explicit true hides a visual; a missing or false isHidden keeps it.
            if (visual.Value<bool?>("isHidden") == true)
            {
                continue;
            }

            string name = VisualName(visual);
            // An untitled table is numbered by the tables already exported, so a table that fails
            // and becomes a warning does not use up a number; an untitled card gets an empty
            // title.
            string title = VisualTitle(visual) ?? (isTable ? $"Tabel {tables.Count + 1}" : "");

            try
            {
                // Built fresh for each visual, because which slicer selections apply depends on
                // the NoFilter pairs for this visual.
                var filters = new List<string>(persistent);
                // A slicer's filters are added unless visualInteractions holds the pair (slicer
                // name, this visual's name) with type NoFilter.
                foreach (var (_, slicerFilters) in slicers.Where(it => !noFilter.Contains((it.Name, name))))
                {
                    filters.AddRange(slicerFilters);
                }

                // BuildVisualQuery returns an empty Title, which the `with` expression replaces
                // with the title chosen above.
                var query = BuildVisualQuery(visual, isTable, filters);
                (isTable ? tables : cards).Add(query with { Title = title });
            }
            catch (NotSupportedException ex)
            {
                // Cards often have an empty title, so the visual's name identifies them in the
                // warning instead.
                warnings.Add($"'{(title.Length > 0 ? title : name)}' is left out of the Excel file: {ex.Message}");
            }
        }

        return new PageExportPlan(tables, cards, warnings);
    }

    // ------------------------------------------------------------------
    // Filters
    // ------------------------------------------------------------------

    private List<string> SlicerFilters(JObject slicer, List<string> warnings)
    {
        // The list this returns is computed once per slicer, before any visual is built, and is
        // shared by every visual the slicer filters.
        var filters = new List<string>();

        // The stored selection (general.filter) and the slicer's relative-date filters from
        // filterConfig. Both feed the other visuals' filter arguments.
        var selection = ((slicer["visual"]?["objects"]?["general"] as JArray) ?? new JArray())
            .Select(it => it["properties"]?["filter"]?["filter"]).OfType<JObject>();
        foreach (var filter in selection)
        {
            // With throwOnUnsupported false, a selection that cannot be translated surfaces as
            // InvalidOperationException and the page exports nothing.
            AddFilter(filters, aliases: null, filter, "slicer selection", warnings, throwOnUnsupported: false);
        }

        // Only filterConfig entries whose type starts with "Relative" count as part of the
        // slicer's selection; other entries on the slicer are ignored.
        var customFilters = ((slicer["filterConfig"]?["filters"] as JArray) ?? new JArray())
            .Where(it => (it.Value<string>("type") ?? "").StartsWith("Relative", StringComparison.OrdinalIgnoreCase));
        foreach (var item in customFilters)
        {
            if (item["filter"] is JObject filter)
            {
                AddFilter(filters, aliases: null, filter, "slicer selection", warnings, throwOnUnsupported: false);
            }
        }

        return filters;
    }

    private VisualExportQuery BuildVisualQuery(JObject visual, bool isTable, List<string> filters)
    {
        // A visual without a queryState throws NotSupportedException, which BuildPage turns into a
        // warning.
        var queryState = visual["visual"]?["query"]?["queryState"] as JObject
            ?? throw new NotSupportedException("the visual has no query.");

        // A table's projections become group-by columns and values; a card contributes only
        // its values, its columns are skipped.
        var roles = isTable
            ? new[] { "Rows", "Columns", "Values" }
            : queryState.Properties().Select(it => it.Name).ToArray();

        var groupBy = new List<string>();
        var valueOutputs = new List<(string DaxName, string Expression)>();
        var outputs = new List<(string Header, string Expression, JToken Sort)>();

        // For a table the roles are visited in the fixed order Rows, Columns, Values, which sets
        // the order of the exported columns; a card visits every role its queryState has.
        foreach (var role in roles)
        {
            var projections = (queryState[role]?["projections"] as JArray) ?? new JArray();
            foreach (var projection in projections)
            {
                // A projection without a field aborts the whole visual rather than only that
                // column.
                var field = projection["field"] as JObject
                    ?? throw new NotSupportedException("a projection has no field.");
                // displayName is what the user typed in the well, not the column name.
                var header = projection.Value<string>("displayName")
                             ?? projection.Value<string>("nativeQueryRef")
                             ?? projection.Value<string>("queryRef")
                             ?? "";

                // Column projections are skipped on cards. On tables a column used twice is
                // grouped by only once, but it still gets one output per projection.
                if (field["Column"] is JObject column)
                {
                    if (!isTable)
                    {
                        continue;
                    }

                    var columnRef = ColumnRef(column, null);
                    if (!groupBy.Contains(columnRef))
                    {
                        groupBy.Add(columnRef);
                    }
                    // The raw field token is kept so Sort can match the sortDefinition's fields
                    // against it.
                    outputs.Add((header, columnRef, field));
                }
                else
                {
                    // Any other field goes through ValueExpression, which throws for types other
                    // than a measure or an aggregation. A table showing Sum of 'Sales'[Amount] and
                    // then the measure Margin gets "__v0", SUM('Sales'[Amount]) and "__v1",
                    // [Margin].
                    string expression = ValueExpression(field, null);
                    string daxName = $"__v{valueOutputs.Count}";
                    valueOutputs.Add((daxName, expression));
                    outputs.Add((header, $"[{daxName}]", field));
                }
            }
        }

        // A card whose projections are all columns ends up here, since its columns were skipped.
        if (outputs.IsEmpty())
        {
            throw new NotSupportedException("the visual shows no fields.");
        }

        // Starts from the page-level and slicer filters and adds the visual's own column filters.
        var all = new List<string>(filters);
        var postConditions = new List<string>();
        var hiddenValues = new List<(string DaxName, string Expression)>();
        foreach (var item in (visual["filterConfig"]?["filters"] as JArray) ?? new JArray())
        {
            if (item["filter"] is not JObject filter)
            {
                continue;
            }

            // ContainsMeasure searches the whole filter tree, so one measure anywhere sends the
            // entire filter to PostConditions.
            if (ContainsMeasure(filter))
            {
                // A filter on a measure compares an aggregate of the table, so it must run
                // after SUMMARIZECOLUMNS, once that aggregate exists.
                postConditions.AddRange(PostConditions(filter, hiddenValues));
            }
            else
            {
                // With throwOnUnsupported true, a NotSupportedException passes through unchanged
                // and BuildPage turns it into a warning for this visual only.
                AddFilter(all, aliases: null, filter, "visual filter", warnings: null, throwOnUnsupported: true);
            }
        }

        // Headers are made unique before they are used as SELECTCOLUMNS names, so that Sort's
        // ORDER BY references always point to a single column.
        var headers = UniqueHeaders(outputs.Select(it => it.Header));

        // The hidden __mf values follow the visible ones inside SUMMARIZECOLUMNS so the FILTER can
        // reference them, but they are not in outputs, so SELECTCOLUMNS drops them.
        string daxQuery = Assemble(groupBy, all, valueOutputs.Concat(hiddenValues).ToList(), postConditions,
            outputs.Select((it, i) => (headers[i], it.Expression)).ToList(),
            Sort(visual, outputs, headers));

        return new VisualExportQuery(VisualName(visual), "", daxQuery, headers);
    }

    private static string Assemble(
        List<string> groupBy,
        List<string> filters,
        List<(string DaxName, string Expression)> values,
        List<string> postConditions,
        List<(string Header, string Expression)> outputs,
        List<string> orderBy)
    {
        // SUMMARIZECOLUMNS expects group-by columns first, then filter tables, then
        // name/expression pairs, which is the order the three AddRange calls keep.
        var arguments = new List<string>();
        arguments.AddRange(groupBy);
        arguments.AddRange(filters);
        arguments.AddRange(values.Select(it => $"\"{it.DaxName}\", {it.Expression}"));

        // Without any argument there is nothing to summarize; a single blank row stands in.
        string summarized = arguments.IsEmpty()
            ? "{ BLANK() }"
            : "SUMMARIZECOLUMNS(\n\t\t" + arguments.AsJoinedString(null, ",\n\t\t") + "\n\t)";
        // All post-conditions must hold. Two filters give FILTER(SUMMARIZECOLUMNS(...), ([__mf0] >
        // 1000) && ([__mf1] < 5)).
        if (!postConditions.IsEmpty())
        {
            summarized = $"FILTER(\n\t{summarized},\n\t{postConditions.AsJoinedString(null, " && ")}\n)";
        }

        var builder = new StringBuilder();
        // SELECTCOLUMNS renames each group-by column or __v value to its unique header, which
        // becomes the exported column name.
        builder.Append("EVALUATE\nSELECTCOLUMNS(\n\t").Append(summarized);
        foreach (var (header, expression) in outputs)
        {
            builder.Append(",\n\t").Append(DaxString(header)).Append(", ").Append(expression);
        }
        builder.Append("\n)");

        // The ORDER BY terms refer to the header names from SELECTCOLUMNS, not to the underlying
        // model columns.
        if (!orderBy.IsEmpty())
        {
            builder.Append("\nORDER BY ").Append(orderBy.AsJoinedString(null, ", "));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Translates the visual's sortDefinition into ORDER BY terms. An unmatched field is
    /// dropped rather than sorted arbitrarily.
    /// </summary>
    private static List<string> Sort(
        JObject visual,
        List<(string Header, string Expression, JToken Sort)> outputs,
        IReadOnlyList<string> headers)
    {
        var result = new List<string>();
        // A visual without a sortDefinition yields an empty list, and Assemble then writes no
        // ORDER BY.
        var sort = (visual["visual"]?["query"]?["sortDefinition"]?["sort"] as JArray) ?? new JArray();
        foreach (var item in sort)
        {
            string? key = item["field"]?.ToString(Formatting.None);
            // Fields are matched by their compact JSON text. When a field is projected twice,
            // FindIndex picks the first projection, so the sort uses that projection's header.
            int index = outputs.FindIndex(it => it.Sort.ToString(Formatting.None) == key);
            if (index < 0)
            {
                continue;
            }

            // Any direction other than "Descending", including a missing one, sorts ascending.
            string direction = string.Equals(item.Value<string>("direction"), "Descending", StringComparison.OrdinalIgnoreCase)
                ? "DESC" : "ASC";
            // A closing bracket in a header is doubled for DAX, so "Amount [NOK]" becomes [Amount
            // [NOK]]] ASC.
            result.Add($"[{headers[index].Replace("]", "]]")}] {direction}");
        }
        return result;
    }

    // ------------------------------------------------------------------
    // Queries
    // ------------------------------------------------------------------

    private static IReadOnlyList<string> UniqueHeaders(IEnumerable<string> headers)
    {
        // Header clashes are checked case-insensitively because column names in DAX are
        // case-insensitive.
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var result = new List<string>();
        foreach (var header in headers)
        {
            string unique = header.Length == 0 ? "Kolonne" : header;
            int suffix = 2;
            // The suffix keeps counting until the candidate is free. Headers "Total", "total",
            // "Total" become "Total", "total (2)" and "Total (3)", because "Total (2)" clashes
            // with "total (2)".
            while (!seen.Add(unique))
            {
                unique = $"{header} ({suffix})";
                suffix++;
            }
            result.Add(unique);
        }
        return result;
    }

    // ------------------------------------------------------------------
    // DAX translation
    // ------------------------------------------------------------------

    /// <summary>
    /// filterConfig filters are applied before SUMMARIZECOLUMNS as column comparisons.
    /// </summary>
    private void AddFilterConfig(List<string> target, Dictionary<string, string>? aliases, JToken? filterConfig, string what, List<string> warnings)
    {
        // A null filterConfig or one without a filters array adds nothing.
        var filters = (filterConfig?["filters"] as JArray) ?? new JArray();
        foreach (var item in filters)
        {
            if (item["filter"] is JObject filter)
            {
                AddFilter(target, aliases, filter, what, warnings, throwOnUnsupported: false);
            }
        }
    }

    private void AddFilter(List<string> target, Dictionary<string, string>? aliases, JObject filter, string what, List<string>? warnings, bool throwOnUnsupported)
    {
        // Aliases resolve `Source` names such as "d" to entities when a column refers to its table
        // through the filter's From list.
        var map = aliases ?? Aliases(filter);
        try
        {
            // Measure filters are refused here; only BuildVisualQuery sends them to
            // PostConditions, which evaluates them after aggregation.
            if (ContainsMeasure(filter))
            {
                throw new NotSupportedException($"a {what} on a measure is only supported on a table or matrix.");
            }

            // Each Where entry becomes its own filter argument, so several conditions in one
            // filter combine as an intersection.
            foreach (var where in (filter["Where"] as JArray) ?? new JArray())
            {
                target.Add(FilterTable((where["Condition"] as JObject) ?? throw new NotSupportedException("a filter has no condition."), map));
            }
        }
        catch (NotSupportedException ex) when (!throwOnUnsupported)
        {
            // A filter that cannot be expressed must not be dropped silently: that would export
            // a table Power BI never shows.
            throw new InvalidOperationException(
                $"A {what} cannot be translated to DAX, so no data is exported for this page: {ex.Message} " +
                $"Filter: {filter.ToString(Formatting.None)}", ex);
        }
    }

    /// <summary>
    /// The conditions of a Where clause that boil down to a single measure comparison. Those
    /// are for visual filters, which must be evaluated after SUMMARIZECOLUMNS: the aggregates
    /// they compare only exist on the summarized table.
    ///
    /// Everything else in the same filter must be column-only; a condition that mixes a column
    /// with a measure in the same branch has no DAX translation and is rejected.
    /// </summary>
    private List<string> PostConditions(JObject filter, List<(string DaxName, string Expression)> hiddenValues)
    {
        // Alias lookups use this filter's own From list, so each filter resolves its sources
        // independently.
        var aliases = Aliases(filter);
        var conditions = new List<string>();
        foreach (var where in (filter["Where"] as JArray) ?? new JArray())
        {
            // Collects every column the condition references; any entry means the condition mixes
            // a column with a measure.
            var columnAliases = new List<string>();
            string condition = Condition((where["Condition"] as JObject) ?? throw new NotSupportedException("a filter has no condition."), aliases, columnAliases, field =>
            {
                // The filtered aggregate is computed as a column of the summarized table, so
                // the condition can reference it like any other column of SUMMARIZECOLUMNS.
                string daxName = $"__mf{hiddenValues.Count}";
                hiddenValues.Add((daxName, ValueExpression(field, aliases)));
                return $"[{daxName}]";
            });
            if (!columnAliases.IsEmpty())
            {
                throw new NotSupportedException("a visual filter combines a measure and a column.");
            }
            // Each condition is parenthesised so that joining them with && in Assemble cannot
            // regroup an inner ||.
            conditions.Add($"({condition})");
        }
        return conditions;
    }

    /// <summary>
    /// One condition of a filter's 'Where' as a filter table argument. Each argument is
    /// expressed as a value list so that arguments over the same columns intersect
    /// (CALCULATETABLE applies filter arguments simultaneously).
    /// </summary>
    private string FilterTable(JObject condition, Dictionary<string, string> aliases)
    {
        // `Column In (Literal('a'), Literal('b'))` — the shape produced by a single-column
        // slicer— as one TREATAS.
        if (condition["In"] is JObject @in && @in["Expressions"] is JArray expressions &&
            expressions.All(it => it["Column"] is not null))
        {
            // Columns here are resolved with ColumnRef directly, not through Expression.
            // 'Region'[Name] In ('North', 'South') becomes TREATAS({ "North", "South" },
            // 'Region'[Name]), and a two-column In becomes tuples such as ("A", 1).
            var columns = expressions.Select(it => ColumnRef((JObject)it["Column"]!, aliases)).ToList();
            var rows = ((@in["Values"] as JArray) ?? new JArray())
                .Select(row => ((JArray)row).Select(Literal).ToList())
                .Select(row => row.Count == 1 ? row[0] : $"({row.AsJoinedString(null, ", ")})")
                .ToList();
            if (rows.Count > 0)
            {
                return $"TREATAS({{ {rows.AsJoinedString(null, ", ")} }}, {columns.AsJoinedString(null, ", ")})";
            }
            // An empty value list means "nothing is selected": the filtered table must be
            // empty, not unfiltered.
            return $"FILTER(ALL({columns.AsJoinedString(null, ", ")}), FALSE())";
        }

        // General case: enumerate the condition's columns, grouped per source table, filtered
        // by the condition. Columns of several tables are cross-joined.
        var referenced = new List<string>();
        // A null valueRef makes any measure in the condition throw NotSupportedException.
        string predicate = Condition(condition, aliases, referenced, valueRef: null);
        // Groups column references by the text up to the quote before "[", which is the quoted
        // table name. 'Date'[Year], 'Date'[Month] and 'Region'[Name] give ALL('Date'[Year],
        // 'Date'[Month]) and ALL('Region'[Name]). Distinct keeps a column that is referenced twice
        // from appearing twice in ALL.
        var tables = referenced.Distinct()
            .GroupBy(it => it[..(it.IndexOf("'[", StringComparison.Ordinal) + 1)])
            .Select(it => "ALL(" + it.AsJoinedString(null, ", ") + ")")
            .ToList();
        if (tables.IsEmpty())
        {
            throw new NotSupportedException("a filter references no column.");
        }
        // A single table is filtered directly. Several tables are combined by CROSSJOIN, so the
        // predicate can see every value combination.
        string source = tables.Count == 1 ? tables[0] : "CROSSJOIN(" + tables.AsJoinedString(null, ", ") + ")";
        return $"FILTER({source}, {predicate})";
    }

    private string Condition(JObject condition, Dictionary<string, string> aliases, List<string> columns, Func<JObject, string>? valueRef)
    {
        // And, Or and Not recurse into their operands and wrap the result in parentheses. The same
        // columns list and valueRef are passed down, so every reference in the tree is collected.
        if (condition["And"] is JObject and)
        {
            return $"({Condition((JObject)and["Left"]!, aliases, columns, valueRef)} && {Condition((JObject)and["Right"]!, aliases, columns, valueRef)})";
        }
        if (condition["Or"] is JObject or)
        {
            return $"({Condition((JObject)or["Left"]!, aliases, columns, valueRef)} || {Condition((JObject)or["Right"]!, aliases, columns, valueRef)})";
        }
        if (condition["Not"] is JObject not)
        {
            return $"NOT({Condition((JObject)not["Expression"]!, aliases, columns, valueRef)})";
        }

        // The general In also accepts non-column keys, for example a measure in a post-condition;
        // several keys become a tuple such as ('T'[A], 'T'[B]) IN { (1, 2) }.
        if (condition["In"] is JObject membership)
        {
            var keys = ((membership["Expressions"] as JArray) ?? new JArray())
                .Select(it => Expression(it, aliases, columns, valueRef)).ToList();
            var rows = ((membership["Values"] as JArray) ?? new JArray())
                .Select(row => ((JArray)row).Select(Literal).ToList())
                .Select(row => row.Count == 1 ? row[0] : $"({row.AsJoinedString(null, ", ")})")
                .ToList();
            if (rows.IsEmpty())
            {
                // An empty value list means nothing is selected, so the condition is false for
                // every row.
                return "FALSE()";
            }
            return $"{(keys.Count == 1 ? keys[0] : "(" + keys.AsJoinedString(null, ", ") + ")")} IN {{ {rows.AsJoinedString(null, ", ")} }}";
        }

        if (condition["Comparison"] is JObject comparison)
        {
            string left = Expression(comparison["Left"]!, aliases, columns, valueRef);
            // Kinds 0 to 4 mean =, >, >=, < and <=; any other kind throws.
            int kind = comparison.Value<int>("ComparisonKind");

            // `Date >= DateSpan(Now, -30, Days)` is a range: "the last 30 days" as a slicer
            // filters it. Translate it to the absolute interval it denotes today.
            if (comparison["Right"]?["DateSpan"] is JObject span)
            {
                var (from, to) = DateSpan(span);
                return kind switch
                {
                    0 => $"({left} >= {DaxDate(from)} && {left} < {DaxDate(to)})",
                    1 => $"{left} >= {DaxDate(to)}",
                    2 => $"{left} >= {DaxDate(from)}",
                    3 => $"{left} < {DaxDate(from)}",
                    4 => $"{left} < {DaxDate(to)}",
                    _ => throw new NotSupportedException($"comparison kind {kind} is not known."),
                };
            }

            // Any comparison whose right side is not a DateSpan is translated term by term with
            // the operator from ComparisonKind.
            string right = Expression(comparison["Right"]!, aliases, columns, valueRef);
            string op = kind switch { 0 => "=", 1 => ">", 2 => ">=", 3 => "<", 4 => "<=", _ => throw new NotSupportedException($"comparison kind {kind} is not known.") };
            return $"{left} {op} {right}";
        }

        // A plain upper bound is inclusive (<=), while a DateSpan upper bound uses the exclusive
        // end of its interval (<).
        if (condition["Between"] is JObject between)
        {
            string expression = Expression(between["Expression"]!, aliases, columns, valueRef);
            string lower = (between["LowerBound"]?["DateSpan"] is JObject lowerSpan)
                ? $"{expression} >= {DaxDate(DateSpan(lowerSpan).From)}"
                : $"{expression} >= {Expression(between["LowerBound"]!, aliases, columns, valueRef)}";
            string upper = (between["UpperBound"]?["DateSpan"] is JObject upperSpan)
                ? $"{expression} < {DaxDate(DateSpan(upperSpan).To)}"
                : $"{expression} <= {Expression(between["UpperBound"]!, aliases, columns, valueRef)}";
            return $"({lower} && {upper})";
        }

        if (condition["Contains"] is JObject contains)
        {
            return $"CONTAINSSTRING({Expression(contains["Left"]!, aliases, columns, valueRef)}, {Expression(contains["Right"]!, aliases, columns, valueRef)})";
        }

        if (condition["StartsWith"] is JObject startsWith)
        {
            string value = Expression(startsWith["Left"]!, aliases, columns, valueRef);
            string pattern = Expression(startsWith["Right"]!, aliases, columns, valueRef);
            // SEARCH is case-insensitive, and with a not-found value of 0 the test is true only
            // when the pattern occurs at the first character.
            return $"SEARCH({pattern}, {value}, 1, 0) = 1";
        }

        if (condition["EndsWith"] is JObject endsWith)
        {
            string value = Expression(endsWith["Left"]!, aliases, columns, valueRef);
            string pattern = Expression(endsWith["Right"]!, aliases, columns, valueRef);
            // Both sides are lowercased, so the suffix check is case-insensitive, matching the
            // StartsWith translation.
            return $"RIGHT(LOWER({value}), LEN({pattern})) = LOWER({pattern})";
        }

        throw new NotSupportedException($"the filter condition '{condition.Properties().FirstOrDefault()?.Name}' is not supported.");
    }

    private string Expression(JToken token, Dictionary<string, string> aliases, List<string> columns, Func<JObject, string>? valueRef)
    {
        // A token is dispatched by which property it carries. Literal is tested first, then
        // Column, then Measure or Aggregation.
        if (token["Literal"] is not null)
        {
            return Literal(token);
        }

        if (token["Column"] is JObject column)
        {
            string reference = ColumnRef(column, aliases);
            // Recorded for the caller: FilterTable builds its ALL tables from this list, and
            // PostConditions rejects any condition where it ends up non-empty.
            columns.Add(reference);
            return reference;
        }

        if (token["Measure"] is not null || token["Aggregation"] is not null)
        {
            // Without a valueRef the null-conditional call yields null, which turns into the
            // NotSupportedException below.
            string? expression = valueRef?.Invoke((JObject)token);
            if (expression is null)
            {
                throw new NotSupportedException("a measure can only be filtered on a table or matrix.");
            }
            return expression;
        }

        throw new NotSupportedException($"the expression '{(token as JObject)?.Properties().FirstOrDefault()?.Name}' is not supported.");
    }

    /// <summary>
    /// A projection's own value, for use inside a model query.
    /// </summary>
    private static string ValueExpression(JObject field, Dictionary<string, string>? aliases)
    {
        if (field["Measure"] is JObject measure)
        {
            // A measure is referenced by name only, without a table, with any "]" doubled.
            return $"[{(measure.Value<string>("Property") ?? "").Replace("]", "]]")}]";
        }

        if (field["Aggregation"] is JObject aggregation)
        {
            string reference = ColumnRef((JObject)(aggregation["Expression"]?["Column"] as JObject
                ?? throw new NotSupportedException("an aggregation is not over a column.")), aliases);
            // Function codes 0 to 6 map to SUM, AVERAGE, DISTINCTCOUNT, MIN, MAX, COUNTA and
            // MEDIAN; any other code throws.
            int function = aggregation.Value<int>("Function");
            return function switch
            {
                0 => $"SUM({reference})",
                1 => $"AVERAGE({reference})",
                2 => $"DISTINCTCOUNT({reference})",
                3 => $"MIN({reference})",
                4 => $"MAX({reference})",
                5 => $"COUNTA({reference})",
                6 => $"MEDIAN({reference})",
                _ => throw new NotSupportedException($"aggregation function {function} is not supported."),
            };
        }

        throw new NotSupportedException($"the field type '{field.Properties().FirstOrDefault()?.Name}' is not supported.");
    }

    /// <summary>
    /// The <c>'Table'[Column]</c> reference. The entity name is used; a source alias ("d", "m")
    /// is resolved through the filter's aliases.
    /// </summary>
    private static string ColumnRef(JObject column, Dictionary<string, string>? aliases)
    {
        // Entity is preferred. Otherwise the Source alias is looked up, so Source "d" with a From
        // entry d → Date and Property "Year" gives 'Date'[Year].
        var source = column["Expression"]?["SourceRef"];
        string? table = source?.Value<string>("Entity")
            ?? (source?.Value<string>("Source") is { } alias && aliases is not null && aliases.TryGetValue(alias, out string? name) ? name : null);
        if (table is null)
        {
            throw new NotSupportedException("a column has no table.");
        }

        string name2 = column.Value<string>("Property") ?? throw new NotSupportedException("a column has no name.");
        // Single quotes in the table name are doubled and "]" in the column name is doubled, as
        // DAX quoting requires.
        return $"'{table.Replace("'", "''")}'[{name2.Replace("]", "]]")}]";
    }

    /// <summary>
    /// Only From entries with both a Name and an Entity are kept; two entries with the same Name
    /// make ToDictionary throw ArgumentException.
    /// </summary>
    private static Dictionary<string, string> Aliases(JObject filter) =>
        ((filter["From"] as JArray) ?? new JArray())
        .Where(it => it.Value<string>("Name") is not null && it.Value<string>("Entity") is not null)
        .ToDictionary(it => it.Value<string>("Name")!, it => it.Value<string>("Entity")!);

    /// <summary>
    /// The recursive-descent paths find a Measure or Aggregation property at any depth, including
    /// inside And, Or and Not branches.
    /// </summary>
    private static bool ContainsMeasure(JToken token) =>
        token.SelectTokens("$..Measure").Any() || token.SelectTokens("$..Aggregation").Any();

    private static string Literal(JToken token)
    {
        // Literal values arrive as strings in a typed notation, and the checks below tell the
        // kinds apart by prefix, quotes or suffix.
        string raw = token["Literal"]?.Value<string>("Value")
            ?? throw new NotSupportedException("a filter value is not a literal.");
        switch (raw)
        {
            case "null":
                return "BLANK()";
            case "true" or "false":
                return raw == "true" ? "TRUE()" : "FALSE()";
        }

        if (raw.StartsWith("datetime'", StringComparison.OrdinalIgnoreCase) && raw.EndsWith("'"))
        {
            // The text between the "datetime'" prefix and the closing quote is parsed invariantly.
            // A value at midnight becomes DATE(...), any other gains + TIME(h, m, s), which drops
            // fractions of a second.
            var value = DateTime.Parse(raw[9..^1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return value.TimeOfDay == TimeSpan.Zero ? DaxDate(value) : $"DATE({value.Year}, {value.Month}, {value.Day}) + TIME({value.Hour}, {value.Minute}, {value.Second})";
        }

        if (raw.Length >= 2 && raw[0] == '\'' && raw[^1] == '\'')
        {
            // The surrounding quotes are removed and doubled single quotes are undone before
            // DaxString re-quotes the text for DAX.
            return DaxString(raw[1..^1].Replace("''", "'"));
        }

        // A number must end in L, D or M, which is stripped before parsing, so "3L" gives 3 and
        // "12.5D" gives 12.5. A number without a suffix falls through and throws.
        if (raw.Length > 1 && "LDM".Contains(raw[^1]) && decimal.TryParse(raw[..^1], NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number))
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }

        throw new NotSupportedException($"the filter value {raw} is not understood.");
    }

    /// <summary>
    /// The absolute interval a relative DateSpan denotes today, as [from, to).
    /// </summary>
    private (DateTime From, DateTime To) DateSpan(JObject span)
    {
        // Units 0 to 3 mean day, week, month and year, for both the span and DateAdd.
        int unit = span.Value<int>("TimeUnit");
        var anchor = DateValue(span["Expression"] ?? throw new NotSupportedException("a relative date has no expression."));

        // The interval starts at the beginning of the anchor's day, week, month or year.
        DateTime from = unit switch
        {
            0 => anchor,                                      // day
            1 => anchor.AddDays(-(((int)anchor.DayOfWeek + 6) % 7)), // week, starting on Monday
            2 => new DateTime(anchor.Year, anchor.Month, 1),  // month
            3 => new DateTime(anchor.Year, 1, 1),             // year
            _ => throw new NotSupportedException($"relative date unit {unit} is not supported."),
        };

        // The end is one unit after the start, so an anchor on the 17th with unit 2 gives the 1st
        // of that month up to the 1st of the next.
        return (from, Add(from, unit, 1));
    }

    private DateTime DateValue(JToken token)
    {
        // Expressions nest: DateAdd shifts its inner expression, and a DateSpan inside yields its
        // start. DateSpan over DateAdd(Now, -1, month) with the month unit therefore gives last
        // month, from its 1st up to the 1st of the current month.
        if (token["Now"] is not null)
        {
            return _today;
        }
        if (token["DateAdd"] is JObject add)
        {
            return Add(DateValue(add["Expression"]!), add.Value<int>("TimeUnit"), add.Value<int>("Amount"));
        }
        if (token["DateSpan"] is JObject span)
        {
            return DateSpan(span).From;
        }
        throw new NotSupportedException("a relative date expression is not supported.");
    }

    /// <summary>
    /// AddMonths and AddYears clamp to the last valid day, so one month before the 31st lands on
    /// the previous month's last day.
    /// </summary>
    private static DateTime Add(DateTime date, int unit, int amount) => unit switch
    {
        0 => date.AddDays(amount),
        1 => date.AddDays(7 * amount),
        2 => date.AddMonths(amount),
        3 => date.AddYears(amount),
        _ => throw new NotSupportedException($"relative date unit {unit} is not supported."),
    };

    /// <summary>
    /// Only the date part is written, so a time of day is dropped.
    /// </summary>
    private static string DaxDate(DateTime date) => $"DATE({date.Year}, {date.Month}, {date.Day})";

    /// <summary>
    /// Double quotes inside the value are doubled, as DAX string literals require.
    /// </summary>
    public static string DaxString(string value) => "\"" + value.Replace("\"", "\"\"") + "\"";

    // ------------------------------------------------------------------
    // PBIR helpers
    // ------------------------------------------------------------------

    private static readonly HashSet<string> _tableVisualTypes = new(StringComparer.OrdinalIgnoreCase) { "tableEx", "pivotTable" };
    /// <summary>
    /// All three type sets compare case-insensitively; a visual matching none of them is skipped by
    /// BuildPage unless it is a slicer.
    /// </summary>
    private static readonly HashSet<string> _cardVisualTypes = new(StringComparer.OrdinalIgnoreCase) { "card", "cardVisual", "multiRowCard" };
    private static readonly HashSet<string> _slicerVisualTypes = new(StringComparer.OrdinalIgnoreCase) { "slicer", "textSlicer", "advancedSlicerVisual", "listSlicer" };

    /// <summary>
    /// A missing visualType reads as the empty string, which matches none of the type sets.
    /// </summary>
    private static string VisualType(JObject visual) => visual["visual"]?.Value<string>("visualType") ?? "";

    /// <summary>
    /// An unnamed visual gets the empty name, which still takes part in NoFilter lookups against
    /// pairs whose name was also missing.
    /// </summary>
    private static string VisualName(JObject visual) => visual.Value<string>("name") ?? "";

    /// <summary>
    /// Missing coordinates count as 0, so such a visual sorts to the top left.
    /// </summary>
    private static (double Y, double X) Position(JObject visual) =>
        (visual["position"]?.Value<double?>("y") ?? 0, visual["position"]?.Value<double?>("x") ?? 0);

    private static string? VisualTitle(JObject visual)
    {
        // Reads only the first title entry's literal text; a title given by an expression other
        // than a literal yields null.
        var text = visual["visual"]?["visualContainerObjects"]?["title"]?[0]?["properties"]?["text"]?["expr"]?["Literal"]?.Value<string>("Value");
        // The stored literal keeps its single quotes, so they are stripped and doubled quotes
        // undone; text shorter than two characters gives null and the default title.
        return text is { Length: >= 2 } ? text[1..^1].Replace("''", "'") : null;
    }
}
