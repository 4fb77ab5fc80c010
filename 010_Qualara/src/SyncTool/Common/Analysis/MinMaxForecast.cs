using Microsoft.ML;
using Microsoft.ML.Data;

namespace Qualara.SyncTool.Common.Analysis;

public static class MinMaxForecast
{
    public const int MinimumHistoryMonths = 30;

    private const int Horizon = 12;

    /// <summary>
    /// Months of history available. This is the smaller of two values:
    /// the most months before <paramref name="asOf"/> that any item holds,
    /// and the months from the earliest first movement to
    /// <paramref name="asOf"/>.
    /// </summary>
    public static int HistoryMonths(
        IReadOnlyList<MinMaxItem> items,
        DateTime asOf)
    {
        var firsts = items
            .Select(it => it.FirstMovement)
            .OfType<DateTime>()
            .DefaultIfEmpty(asOf);
        DateTime first = firsts.Min();
        int fromHistory = items.Count == 0
            ? 0
            : items.Max(it => it.Months.Count(month => month.Start < asOf));
        return Math.Min(
            fromHistory,
            (asOf.Year - first.Year) * 12 + asOf.Month - first.Month);
    }

    /// <summary>
    /// Builds a per-item demand lookup when the history covers at least
    /// MinimumHistoryMonths. It gives winter and non-winter averages over
    /// the forecast of the next Horizon months. Returns null when the
    /// history is too short.
    /// </summary>
    public static Func<MinMaxItem, MinMaxDemand>? Build(
        IReadOnlyList<MinMaxItem> items,
        MinMaxParameters parameters)
    {
        if (HistoryMonths(items, parameters.AsOf) < MinimumHistoryMonths)
        {
            return null;
        }
        var forecaster = new MlDemandForecaster(24, Horizon, 1, true);
        forecaster.Fit(items, parameters.AsOf);
        // Keyed by reference, so equal records that are separate instances get their own entries.
        var demand = new Dictionary<MinMaxItem, MinMaxDemand>(
            ReferenceEqualityComparer.Instance);
        foreach (MinMaxItem item in items)
        {
            decimal[] months = forecaster.Forecast(item, parameters.AsOf, Horizon);
            // Forecast index 0 is the month of asOf, so both season averages come from the same 12
            // months. A season with no months averages to zero.
            decimal Winter(bool winter) => Enumerable.Range(0, Horizon)
                .Where(index =>
                    parameters.IsWinter(parameters.AsOf.AddMonths(index).Month)
                    == winter)
                .Select(index => months[index])
                .DefaultIfEmpty(decimal.Zero)
                .Average();
            demand[item] = new MinMaxDemand(Winter(true), Winter(false));
        }
        // An item not in the input gets the default demand instead of an exception.
        return item => demand.GetValueOrDefault(item);
    }

}
