/*
 * Filters and sorts grid rows in memory. Filtered narrows the rows once for each column whose
 * filter is set, then orders them by the sort column through Compare. Compare uses the column's
 * number or date reader when it has one, and otherwise falls back to NaturalOrder on the column
 * text.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

/// <summary>Sorting and filtering, computed in memory from the rows the grid already
/// has.</summary>
public static class GridRowExtensions
{
    /// <summary>Applies each column's filter in turn, then the state's sort, if its
    /// column still exists.</summary>
    public static IEnumerable<TRow> Filtered<TRow>(
        this IEnumerable<TRow> rows, IReadOnlyList<GridColumn<TRow>> columns, GridState state, DateTime today)
    {
        foreach (var column in columns)
        {
            // A column is skipped when the state holds no filter for its key, or when IsSet
            // reports that the filter is unset for the column's kind.
            if (!state.Filters.TryGetValue(column.Key, out var filter) || !filter.IsSet(column.Filter))
                continue;
            // For a server-filtered column, only zero exclusion and the empty choice are checked
            // here; its other criteria are not applied.
            if (column.IsServerFiltered)
            {
                if (filter.ExcludeZero)
                    rows = rows.Where(row => column.Number?.Invoke(row) is { } amount && amount != 0).ToList();
                if (filter.Empty != GridEmptyFilter.Range)
                    rows = rows.Where(row => HasValue(column, row) == (filter.Empty == GridEmptyFilter.IsNotEmpty)).ToList();
                continue;
            }
            // ToList evaluates each column's pass at once, so the next column filters an already
            // narrowed list.
            rows = rows.Where(row => Matches(column, filter, row, today)).ToList();
        }

        // If there is no sort key, or the key names no current column, the rows come back in their
        // filtered order.
        if (state.SortKey is not { } key
            || columns.FirstOrDefault(it => it.Key == key) is not { } sort)
            return rows;

        // Sorting descending reverses the whole comparison, so rows without a value end up last
        // instead of first.
        var comparer = Comparer<TRow>.Create((a, b) => Compare(sort, a, b));
        return state.SortDescending
            ? rows.OrderByDescending(it => it, comparer)
            : rows.OrderBy(it => it, comparer);
    }

    /// <summary>A row <i>has</i> a value where the column reads one, and only for a
    /// number or date column does the empty choice decide the match.</summary>
    public static bool Matches<TRow>(GridColumn<TRow> column, GridFilter filter, TRow row, DateTime today)
    {
        // For number and date columns, any empty choice other than Range decides the match by
        // presence alone, ignoring From and To.
        if (filter.Empty != GridEmptyFilter.Range && column.Filter is GridFilterKind.NumberRange or GridFilterKind.DateRange)
            return HasValue(column, row) == (filter.Empty == GridEmptyFilter.IsNotEmpty);

        // Options falls back to the column text when there is no Option reader. YesNo treats a
        // missing Flag reader as false.
        return column.Filter switch
        {
            GridFilterKind.Text => column.Text(row).Contains(filter.Text.Trim(), StringComparison.CurrentCultureIgnoreCase),
            GridFilterKind.NumberRange
                => column.Number?.Invoke(row) is { } number
                && (filter.From is not { } from || number >= from)
                && (filter.To is not { } to || number <= to)
                && !(filter.ExcludeZero && number == 0),
            GridFilterKind.DateRange
                => filter.Dates(today) is var (from, to)
                && column.Date?.Invoke(row) is { } date
                && date.ToLocalTime().Date is var value
                && (from is not { } f || value >= f)
                && (to is not { } u || value <= u),
            GridFilterKind.Options => filter.Options.Contains(column.Option?.Invoke(row) ?? column.Text(row)),
            GridFilterKind.YesNo => (column.Flag?.Invoke(row) ?? false) == filter.Yes,
            GridFilterKind.None => true,
            _ => throw ExhaustiveMatch.Failed(column.Filter)
        };
    }

    private static int Compare<TRow>(GridColumn<TRow> column, TRow a, TRow b)
    {
        // Nullable orders nulls low.
        if (column.Number is { } number) return Nullable.Compare(number(a), number(b));
        if (column.Date is { } date) return Nullable.Compare(date(a), date(b));

        return NaturalOrder.Instance.Compare(column.Text(a), column.Text(b));
    }

    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// Only date-range columns read Date; every other kind reads Number, so a column without a
    /// Number reader always counts as empty.
    /// </summary>
    private static bool HasValue<TRow>(GridColumn<TRow> column, TRow row)
        => column.Filter == GridFilterKind.DateRange ? column.Date?.Invoke(row) is not null : column.Number?.Invoke(row) is not null;

    /// <summary>Compares number runs as the numbers they are: <c>T08</c> before
    /// <c>T12</c>, <c>A 9</c> before <c>A 10</c>; everything else in Danish culture
    /// order, ignoring case.</summary>
    public sealed class NaturalOrder : IComparer<string>
    {
        public static NaturalOrder Instance { get; } = new();

        public int Compare(string? x, string? y)
        {
            // The capturing group keeps the digit runs in the result, so "T08" splits into "T",
            // "08" and an empty trailing part.
            var a = Regex.Split(x ?? "", "([0-9]+)");
            var b = Regex.Split(y ?? "", "([0-9]+)");
            for (var i = 0; i < Math.Min(a.Length, b.Length); i++)
            {
                // Comparing "T08" with "T12": the "T" parts are equal, then 8 is compared with 12,
                // so the result is negative. A digit run too long for a long is compared as text
                // instead.
                var order = long.TryParse(a[i], out var first) && long.TryParse(b[i], out var second)
                    ? first.CompareTo(second)
                    : string.Compare(a[i], b[i], Danish, CompareOptions.IgnoreCase);
                if (order != 0) return order;
            }

            // When every shared part is equal, the string with fewer parts sorts first.
            return a.Length.CompareTo(b.Length);
        }
    }
}
