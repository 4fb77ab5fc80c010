/*
 * Converts between stored list states (column entries with tagged filter items) and the grid's own
 * GridState, in both directions. ToGridState reads a stored state through Filter, which dispatches
 * on the column's filter kind to helpers such as DateFilter, YesNo and Options; ToSaperaColumns
 * writes a GridState back through Items. Both sides share the tag constants and the integer kinds,
 * so the numbers written for empty modes and date presets must match what is read back. Grid
 * columns are matched to stored entries by key without regard to case.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Components.Grid;

public static class SaperaListStateExtensions {
    /// <summary>
    /// Maps a preset name to its stored kind, the inverse of ToPresetName for kinds 1–8 and 21–24.
    /// Only these kinds are written back, so presets read from kinds 9–20 return as explicit dates.
    /// </summary>
    static readonly Dictionary<string, int> PresetKinds = new() {
        [Texts.K("I dag")] = 1,
        [Texts.K("Denne uge")] = 2,
        [Texts.K("Denne måned")] = 3,
        [Texts.K("Dette år")] = 4,
        [Texts.K("Næste uge")] = 5,
        [Texts.K("Næste måned")] = 6,
        [Texts.K("Næste år")] = 7,
        [Texts.K("I morgen")] = 8,
        [Texts.K("I går")] = 21,
        [Texts.K("Sidste uge")] = 22,
        [Texts.K("Sidste måned")] = 23,
        [Texts.K("Sidste år")] = 24
    };

    const string TextTag = "GridColumnFilterByText_FilterString";
    const string IdentifierTag = "GridColumnFilterByIdentifier_Pattern";
    const string NumberFromTag = "GridColumnFilterByNumberRange_NumberFrom";
    const string NumberToTag = "GridColumnFilterByNumberRange_NumberTo";
    const string ExcludeZeroTag = "GridColumnFilterByNumberRange_ExcludeZero";
    const string NumberKindTag = "GridColumnFilterByNumberRangeFilterKind";
    const string DateModeTag = "GridColumnFilterByDateRangeFilterMode";
    const string DateFromTag = "GridColumnFilterByDateRangeFromDate";
    const string DateToTag = "GridColumnFilterByDateRangeToDate";
    const string DateRangeTag = "GridColumnFilterByDateRangeMode";

    /// <summary>
    /// Only states with at least one of the four flags become quick filters. The sixth argument is
    /// true when a state is quick access or default.
    /// </summary>
    public static IReadOnlyList<GridQuickFilter> ToQuickFilters<TRow>(this IEnumerable<SaperaListState> states,
        IReadOnlyList<GridColumn<TRow>> columns, DateTime today)
        => states
            .Where(it => it.IsShortcut || it.IsQuickAccess || it.IsDefault || it.IsInMainMenu)
            .Select(it => new GridQuickFilter(
                it.Name,
                it.IsShortcut,
                it.IsDefault,
                it.ToGridState(columns, today),
                true,
                it.IsQuickAccess || it.IsDefault,
                false))
            .ToList();

    /// <summary>
    /// Duplicate column keys that differ only in case make ToDictionary throw. Stored entries whose
    /// key matches no grid column are ignored.
    /// </summary>
    public static GridState ToGridState<TRow>(this SaperaListState state, IReadOnlyList<GridColumn<TRow>> columns, DateTime today) {
        Dictionary<string, GridColumn<TRow>> byKey = columns.ToDictionary(it => it.Key, StringComparer.OrdinalIgnoreCase);
        List<SaperaColumnState> named = state.Columns.Where(it => byKey.ContainsKey(it.Key)).ToList();
        // Built from all stored entries, not just matched ones, so a stored key with no grid
        // column still counts as named here.
        HashSet<string> namedKeys = state.Columns.Select(it => it.Key).ToHashSet(StringComparer.OrdinalIgnoreCase);
        // Visible stored columns come first, ordered by Order with unordered ones last. Grid
        // columns the state never mentions follow in their given order unless initially hidden.
        // byKey[...].Key gives the grid's own key casing.
        GridState result = new() {
            Columns = [
                .. named
                    .Where(it => it.IsVisible != false)
                    .OrderBy(it => it.Order ?? int.MaxValue)
                    .Select(it => byKey[it.Key].Key),
                .. columns
                    .Where(it => !namedKeys.Contains(it.Key) && !it.InitiallyHidden)
                    .Select(it => it.Key)
            ]
        };
        // Only directions 1 and 2 count as sorted, and the lowest SortOrder wins. For example,
        // entries with SortOrder 2 and null pick the one with 2.
        SaperaColumnState? sort = named
            .Where(it => it.SortDirection is 1 or 2)
            .OrderBy(it => it.SortOrder ?? int.MaxValue)
            .FirstOrDefault();
        if (sort is not null) {
            result.SortKey = byKey[sort.Key].Key;
            result.SortDescending = sort.SortDirection == 2;
        }
        foreach (SaperaColumnState item in named) {
            GridColumn<TRow> column = byKey[item.Key];
            // A filter is kept only if IsSet accepts it for the column's kind, so an empty text or
            // all-null range adds no entry.
            if (item.Filter.Count == 0) continue;
            GridFilter? filter = Filter(column, item.Filter, today);
            if (filter?.IsSet(column.Filter) == true) result.Filters[column.Key] = filter;
        }
        return result;
    }

    /// <summary>
    /// Every grid column yields one entry, visible or not. Columns whose filter cannot be stored
    /// are reported by caption in leftOut and saved with no filter items.
    /// </summary>
    public static IReadOnlyList<SaperaColumnState> ToSaperaColumns<TRow>(this GridState state,
        IReadOnlyList<GridColumn<TRow>> columns, out IReadOnlyList<string> leftOut) {
        List<string> removed = [];
        List<string> order = [.. state.Columns];
        List<SaperaColumnState> result = [];
        foreach (GridColumn<TRow> column in columns) {
            int index = order.IndexOf(column.Key);
            // Direction 2 means descending and 1 ascending, matching ToGridState. The sort order
            // written below is 0 when sorted and null otherwise.
            int? sort = state.SortKey == column.Key ? state.SortDescending ? 2 : 1 : null;
            GridFilter? filter = state.Filters.GetValueOrDefault(column.Key);
            IReadOnlyList<SaperaFilterItem>? items = filter?.IsSet(column.Filter) == true
                ? Items(column, filter)
                : [];
            if (items is null) {
                removed.Add(column.Caption);
                items = [];
            }
            // Hidden columns get an Order past all visible ones: with 3 visible keys and 5 entries
            // already added, a hidden column gets 8. Visibility is whether the key appears in the
            // grid's column list.
            result.Add(new SaperaColumnState(column.Key, index >= 0 ? index : order.Count + result.Count, index >= 0, sort, sort is null ? null : 0, items));
        }
        leftOut = removed;
        return result;
    }

    /// <summary>
    /// Returns null when a filter cannot be expressed in stored items, which the caller treats as
    /// left out.
    /// </summary>
    static IReadOnlyList<SaperaFilterItem>? Items<TRow>(GridColumn<TRow> column, GridFilter filter) {
        // An empty or not-empty mode replaces the range values with one kind item, 2 for empty and
        // 3 for not empty, the same values Filter reads back.
        if (filter.Empty != GridEmptyFilter.Range && column.Filter is GridFilterKind.NumberRange or GridFilterKind.DateRange)
            return new List<SaperaFilterItem> { Item(column.Filter == GridFilterKind.DateRange ? DateModeTag : NumberKindTag, number: filter.Empty == GridEmptyFilter.IsEmpty ? 2 : 3) };
        switch (column.Filter) {
            case GridFilterKind.Text:
                return new[] { Item(TextTag, filter.Text) };
            case GridFilterKind.NumberRange:
                // Unset bounds become null placeholders that OfType drops, so only set values are
                // written.
                SaperaFilterItem[] numbers = {
                    filter.From is decimal from ? Item(NumberFromTag, amount: from) : null!,
                    filter.To is decimal to ? Item(NumberToTag, amount: to) : null!,
                    filter.ExcludeZero ? Item(ExcludeZeroTag, flag: true) : null!
                };
                return numbers.OfType<SaperaFilterItem>().ToList();
            case GridFilterKind.DateRange: {
                string? preset = filter.Preset;
                // A recognised preset is stored as its kind alone; any other preset falls through
                // to the explicit dates.
                if (preset is not null && PresetKinds.TryGetValue(preset, out int kind))
                    return new[] { Item(DateRangeTag, number: kind) };
                SaperaFilterItem[] dates = {
                    filter.DateFrom is DateTime dateFrom ? Item(DateFromTag, date: new DateTimeOffset(dateFrom.Date)) : null!,
                    filter.DateTo is DateTime dateTo ? Item(DateToTag, date: new DateTimeOffset(dateTo.Date)) : null!
                };
                return dates.OfType<SaperaFilterItem>().ToList();
            }
            case GridFilterKind.YesNo:
                if (filter.Yes is not bool yes) return Array.Empty<SaperaFilterItem>();
                return new[] { Item(flag: yes) };
            case GridFilterKind.Options:
                // Options resolved from ids cannot be written back as ids here, so the filter is
                // left out.
                if (column.OptionOfId is not null) return null;
                return (filter.Options ?? []).Select(it => Item(text: it)).ToList();
            case GridFilterKind.None:
                return Array.Empty<SaperaFilterItem>();
            default:
                throw ExhaustiveMatch.Failed(column.Filter);
        }
    }

    /// <summary>
    /// Reads stored items back into a filter, or returns null when nothing applies.
    /// </summary>
    static GridFilter? Filter<TRow>(GridColumn<TRow> column, IReadOnlyList<SaperaFilterItem> items, DateTime today) {
        // The empty mode is read only for columns that support it; without support the range
        // values are always used.
        GridEmptyFilter empty = !column.SupportsEmpty ? GridEmptyFilter.Range
            : (items.FirstOrDefault(it => it.Tag == (column.Filter == GridFilterKind.DateRange ? DateModeTag : NumberKindTag))?.Int) switch {
                2 => GridEmptyFilter.IsEmpty,
                3 => GridEmptyFilter.IsNotEmpty,
                _ => GridEmptyFilter.Range
            };
        if (empty != GridEmptyFilter.Range && column.Filter is GridFilterKind.NumberRange or GridFilterKind.DateRange)
            return new GridFilter { Empty = empty };
        return column.Filter switch {
            GridFilterKind.Text => new GridFilter { Text = (items.FirstOrDefault(it => it.Tag == TextTag) ?? items.FirstOrDefault(it => it.Tag == IdentifierTag))?.Text },
            GridFilterKind.NumberRange => new GridFilter {
                From = items.FirstOrDefault(it => it.Tag == NumberFromTag)?.Decimal,
                To = items.FirstOrDefault(it => it.Tag == NumberToTag)?.Decimal,
                ExcludeZero = column.SupportsExcludeZero && items.FirstOrDefault(it => it.Tag == ExcludeZeroTag)?.Flag == true
            },
            GridFilterKind.DateRange => DateFilter(items.FirstOrDefault(it => it.Tag == DateRangeTag)?.Int,
                items.FirstOrDefault(it => it.Tag == DateFromTag)?.Date, items.FirstOrDefault(it => it.Tag == DateToTag)?.Date, today),
            GridFilterKind.Options => new GridFilter { Options = Options(column, items) },
            GridFilterKind.YesNo => YesNo(items) is bool yes ? new GridFilter { Yes = yes } : null,
            GridFilterKind.None => null,
            _ => throw ExhaustiveMatch.Failed(column.Filter)
        };
    }

    /// <summary>
    /// An untagged flag item wins; otherwise an untagged integer of 1 means yes and 2 means no, and
    /// anything else gives no filter.
    /// </summary>
    static bool? YesNo(IReadOnlyList<SaperaFilterItem> items)
        => items.FirstOrDefault(it => it.Tag is null && it.Flag.HasValue)?.Flag
            ?? (items.FirstOrDefault(it => it.Tag is null && it.Int.HasValue)?.Int) switch {
                1 => true,
                2 => false,
                _ => null
            };

    /// <summary>
    /// Untagged items are turned into option values: ids go through OptionOfId and are dropped if
    /// it is absent or returns null. Text goes through OptionOfText or stays as is, and flags
    /// become the column's yes or no labels. Duplicates are removed and an empty result gives null,
    /// which means no options.
    /// </summary>
    static List<string>? Options<TRow>(GridColumn<TRow> column, IReadOnlyList<SaperaFilterItem> items) {
        List<string> result = items.Where(it => it.Tag is null)
            .Select(it => (it.Int ?? it.EntityId) is int id
                ? column.OptionOfId?.Invoke(id)
                : it.Text is string text
                    ? column.OptionOfText?.Invoke(text) ?? text
                    : it.Flag switch {
                        true => column.YesNo.Yes,
                        false => column.YesNo.No,
                        _ => null
                    })
            .OfType<string>()
            .Distinct()
            .ToList();
        return result.Count == 0 ? null : result;
    }

    /// <summary>
    /// Kinds 1–8 and 21–24 keep the preset name. Kinds 9–14 keep only the From of that name's range
    /// and 15–20 only the To, both computed against today. For example, 16 gives a DateTo equal to
    /// the To of the range for kind 3's name. Any other value uses the stored dates, converted to
    /// local dates.
    /// </summary>
    static GridFilter DateFilter(int? range, DateTimeOffset? from, DateTimeOffset? to, DateTime today) {
        return range switch {
            >= 1 and <= 8 or >= 21 and <= 24 => new GridFilter { Preset = range!.Value.ToPresetName() },
            >= 9 and <= 14 => new GridFilter { DateFrom = DateTimeExtensions.PresetRange(today, range!.Value.ToPresetName()).From },
            >= 15 and <= 20 => new GridFilter { DateTo = DateTimeExtensions.PresetRange(today, range!.Value.ToPresetName()).To },
            _ => new GridFilter { DateFrom = from?.LocalDateTime.Date, DateTo = to?.LocalDateTime.Date }
        };
    }

    /// <summary>
    /// Builds an item with the last constructor argument always null.
    /// </summary>
    static SaperaFilterItem Item(string? tag = null, string? text = null, int? number = null, decimal? amount = null,
        DateTimeOffset? date = null, bool? flag = null)
        => new(tag, text, number, amount, date, flag, null);

    /// <summary>
    /// Kinds 9–14 and 15–20 reuse the names of kinds 2, 3, 4, 5, 6 and 7 in that order, so
    /// DateFilter can find a range for them. Unknown kinds give null.
    /// </summary>
    internal static string? ToPresetName(this int kind)
        => kind switch {
            1 => Texts.K("I dag"),
            2 => Texts.K("Denne uge"),
            3 => Texts.K("Denne måned"),
            4 => Texts.K("Dette år"),
            5 => Texts.K("Næste uge"),
            6 => Texts.K("Næste måned"),
            7 => Texts.K("Næste år"),
            8 => Texts.K("I morgen"),
            21 => Texts.K("I går"),
            22 => Texts.K("Sidste uge"),
            23 => Texts.K("Sidste måned"),
            24 => Texts.K("Sidste år"),
            9 or 15 => Texts.K("Denne uge"),
            10 or 16 => Texts.K("Denne måned"),
            11 or 17 => Texts.K("Dette år"),
            12 or 18 => Texts.K("Næste uge"),
            13 or 19 => Texts.K("Næste måned"),
            14 or 20 => Texts.K("Næste år"),
            _ => null
        };
}
