using Qualara.Core.Contract.Api;
using System.Reflection;
using System.Text.Json;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// The cleanup bulk's helpers: the date filters it sends, its cut-off dates, the textual
/// description of what was chosen and the identity of a search.
/// </summary>
internal static class BulkCleanup
{
    /// <summary>
    /// This is the upper bound on the number of ids a found set may hold.
    /// </summary>
    public const int MaxIdSet = 100_000;

    /// <summary>
    /// How long a found id set is kept.
    /// </summary>
    public static readonly TimeSpan IdSetKeptFor = TimeSpan.FromMinutes(15);

    /// <summary>The survivor cut-off - the same year arithmetic everywhere the pair is minted.</summary>
    public static DateTimeOffset CutOff(int years) => new DateTimeOffset(DateTime.Today).AddYears(-Math.Max(1, years));

    /// <summary>
    /// The survivor cut-off selection: the date itself when given, else the cut-off for the
    /// given years, else null.
    /// </summary>
    public static DateTimeOffset? CutOff(int? years, DateTime? date)
        => date.HasValue ? new DateTimeOffset(date.Value.Date) : years == null ? null : CutOff(years.Value);

    /// <summary>
    /// This fixed lower end stands in for an open start in the before-cut-off filter and the
    /// creation range. It is in UTC.
    /// </summary>
    private static readonly DateTimeOffset Beginning = new(1900, 1, 1, 0, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// What the survivor filter says, in words, for the confirmation screen - by date when
    /// given, else by years, or null when there is no survivor filter.
    /// </summary>
    public static string? Describe(int? years, DateTime? date, string keyPrefix, Func<string, string> text)
        => date.HasValue ? string.Format(text(keyPrefix + "DateFormat"), date.Value.ToShortDateString()) :
            years == null ? null : string.Format(text(keyPrefix + "Format"), years.Value);

    /// <summary>
    /// The NEVER filter: a filter without a range.
    /// </summary>
    public static Qualara.Core.Contract.Api.NullableDateRangeFilter Never() => new(NullableRangeFilterKind.IsNotNull, null);

    /// <summary>
    /// The before-cut-off filter: a far lower end and the cut-off as upper end.
    /// </summary>
    public static Qualara.Core.Contract.Api.NullableDateRangeFilter Before(DateTimeOffset cutOff) => new(NullableRangeFilterKind.Range,
        Qualara.Core.Contract.Api.Range.Create<DateTimeOffset?>(Beginning, cutOff).ToOptional());

    /// <summary>
    /// The since filter: the cut-off as lower end and a far upper end.
    /// </summary>
    public static Qualara.Core.Contract.Api.NullableDateRangeFilter Since(DateTimeOffset cutOff) => new(NullableRangeFilterKind.Range,
        Qualara.Core.Contract.Api.Range.Create<DateTimeOffset?>(cutOff, new DateTimeOffset(2999, 1, 1, 0, 0, 0, TimeSpan.Zero)).ToOptional());

    /// <summary>
    /// The creation date range alone, from a far lower end up to the cut-off.
    /// </summary>
    public static Qualara.Core.Contract.Api.Range<DateTimeOffset?> CreatedBefore(DateTimeOffset cutOff) => Qualara.Core.Contract.Api.Range.Create<DateTimeOffset?>(Beginning, cutOff);

    /// <summary>
    /// A search's identity - its filter, serialized, plus its scope, which the requests
    /// carry outside the filter.
    /// </summary>
    public static string KeyOf(object filter, object? scope = null)
        => $"{JsonSerializer.Serialize(filter, filter.GetType())}|{scope}";

    /// <summary>
    /// Copies a filter off a page request: every readable property of the request that the
    /// filter type can set, by name and type, except the paging and loading options.
    /// </summary>
    public static TFilter FilterOf<TFilter>(object pageRequest) where TFilter : new()
    {
        // Property names are matched case-sensitively, so "count" would not match "Count".
        var settable = typeof(TFilter).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(it => it.CanWrite).ToDictionary(it => it.Name, StringComparer.Ordinal);
        var filter = new TFilter();
        foreach (var known in pageRequest.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            // Paging and loading options are skipped, as are names the filter cannot set and
            // properties the request cannot read.
            if (NotAFilter.Contains(known.Name) || !settable.TryGetValue(known.Name, out var mine) || !known.CanRead) continue;
            var value = known.GetValue(pageRequest);
            // A value is copied only when it is non-null and fits the filter's property type.
            // Nulls leave the filter's default in place, and mismatched types are skipped rather
            // than converted.
            if (value != null && mine.PropertyType.IsInstanceOfType(value)) mine.SetValue(filter, value);
        }
        return filter;
    }

    private static readonly HashSet<string> NotAFilter = new(StringComparer.Ordinal)
    {
        "Offset", "Count", "IncludeOverallEntryCount", "OverallOriginalEntriesCount", "SortInfo", "PropertiesToLoad", "PageEntryPropertiesToLoad",
        "LocationPropertiesRequest", "OrganizationalUnitPropertiesRequest", "SkipInitPageEntryStockInfo", "IncludeShadow"
    };
}

/// <summary>
/// One funnel step of a cleanup bulk: its text key, how many records it found, and where
/// it stopped - absent when the step ran to the end.
/// </summary>
public sealed record BulkCleanupStep(string TextKey, int Count, DateTimeOffset? Since = null, bool Capped = false);

/// <summary>
/// A cleanup search's live progress - how many records the search has examined against how
/// many it expects to examine, and how many candidates it has found so far.
/// </summary>
public sealed record BulkSearchProgress(int Checked, int Total, int Found);

/// <summary>
/// A cleanup bulk's funnel - the steps that ran, in order.
/// </summary>
public sealed record BulkCleanupFunnel(IReadOnlyList<BulkCleanupStep> Steps);
