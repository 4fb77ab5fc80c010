using System.Globalization;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>Sums up a sample of one column's values for the assistant, and keeps long values short.</summary>
public static class ColumnProfiler
{
    /// <summary>Longest value shown as it is; longer ones are cut with an ellipsis.</summary>
    public const int MaxValueLength = 120;

    private const int FrequentValues = 8;

    public static ColumnProfile Profile(IReadOnlyList<object?> values, IReadOnlyList<OptionValue>? options)
    {
        var formatted = values.Select(it => SourceValues.Format(it, options)).ToList();
        var present = formatted.Where(it => !string.IsNullOrWhiteSpace(it)).ToList();
        var counts = present.GroupBy(it => it, StringComparer.Ordinal).OrderByDescending(it => it.Count()).ThenBy(it => it.Key, StringComparer.Ordinal).ToList();
        // Numbers and dates order by value, everything else by text.
        var comparable = values.Where(it => it is IComparable and not string and not null).ToList();
        string? min = null, max = null;
        if (comparable.Count > 0 && comparable.Select(it => it!.GetType()).Distinct().Count() == 1)
        {
            min = SourceValues.Format(comparable.Min(), null);
            max = SourceValues.Format(comparable.Max(), null);
        }
        else if (present.Count > 0)
        {
            min = Shorten(present.Min(StringComparer.Ordinal));
            max = Shorten(present.Max(StringComparer.Ordinal));
        }
        return new ColumnProfile(
            values.Count,
            values.Count - present.Count,
            counts.Count,
            counts.Take(FrequentValues).Select(it => $"{Shorten(it.Key)} ({it.Count().ToString(CultureInfo.InvariantCulture)})").ToList(),
            min,
            max);
    }

    /// <summary>The value itself when it is at most <see cref="MaxValueLength"/> characters, else its start and "…".</summary>
    public static string Shorten(string? value) =>
        value is null ? "" : value.Length <= MaxValueLength ? value : value[..(MaxValueLength - 1)] + "…";
}
