/*
 * Forecasts one flat level per month from the year before origin: the winter average for winter
 * target months, otherwise the rest-of-year average. Fit keeps no state.
 */
namespace Qualara.SyncTool.Common.Analysis;

// Gennemsnit af det seneste års salg, opdelt på vintermåneder og resten af året.
public sealed class RulesForecaster : IDemandForecaster
{
    public string Name => "Regler (sæsongennemsnit)";

    public void Fit(IReadOnlyList<MinMaxItem> items, DateTime origin)
    {
    }

    public decimal[] Forecast(MinMaxItem item, DateTime origin, int horizon)
    {
        var history = DemandHistory.Before(item, origin, 12);
        var average = Average(history) ?? 0m;
        // A side with no usable months falls back to the overall average, and no usable history
        // gives zero.
        var winter = Average(history.Where(it => DemandHistory.IsWinter(it.Month))) ?? average;
        var season = Average(history.Where(it => !DemandHistory.IsWinter(it.Month))) ?? average;
        return [.. Enumerable.Range(0, horizon).Select(it => DemandHistory.IsWinter(origin.AddMonths(it).Month) ? winter : season)];
    }

    internal static decimal? Average(IEnumerable<MonthSales> list)
    {
        var values = list.Select(it => DemandHistory.Corrected(it)).OfType<decimal>().ToList();
        return values.Count > 0 ? values.Average() : null;
    }
}
