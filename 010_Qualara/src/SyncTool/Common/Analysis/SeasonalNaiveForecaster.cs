namespace Qualara.SyncTool.Common.Analysis;

// Hver måned frem er samme måned året før, korrigeret for hvor mange dage den
// stod til salg. Mangler den måned, bruges regelprognosen.
public sealed class SeasonalNaiveForecaster : IDemandForecaster
{
    private readonly RulesForecaster _fallback = new();

    public string Name => "Samme måned sidste år";

    public void Fit(IReadOnlyList<MinMaxItem> items, DateTime origin)
    {
    }

    public decimal[] Forecast(MinMaxItem item, DateTime origin, int horizon)
    {
        var fallback = _fallback.Forecast(item, origin, horizon);
        return [.. Enumerable.Range(0, horizon).Select(it =>
        {
            // The month a year before each horizon month; it is used only when it lies before
            // origin and not before the first movement.
            var target = origin.AddMonths(it - 12);
            var first = item.FirstMovement is { } day ? new DateTime(day.Year, day.Month, 1) : DateTime.MaxValue;
            var month = target < origin && target >= first ? DemandHistory.At(item, target) : null;
            // A month with no corrected value, such as one fully sold out, uses the rules
            // forecast.
            return month is not null ? DemandHistory.Corrected(month) ?? fallback[it] : fallback[it];
        })];
    }
}
