namespace Qualara.SyncTool.Common.Analysis;

public static class StockHistory
{
    /// <summary>
    /// Counts stock-out days per calendar month from <paramref name="from"/>
    /// up to the day before <paramref name="asOf"/>. It starts at
    /// <paramref name="opening"/> and adds each day's summed changes.
    /// Days at or below zero are stock-outs. Returns only months with at
    /// least one stock-out day.
    /// </summary>
    public static Dictionary<(int Year, int Month), int> DaysOutPerMonth(
        decimal opening,
        IReadOnlyList<(DateTime Date, decimal Change)> changes,
        DateTime from,
        DateTime asOf)
    {
        var outs = new Dictionary<(int Year, int Month), int>();
        // Several changes on one calendar day are summed, so time-of-day parts never split a day
        // and duplicate dates add up.
        Dictionary<DateTime, decimal> changeByDay = changes
            .GroupBy(it => it.Date.Date)
            .ToDictionary(
                it => it.Key,
                it => it.Sum(change => change.Change));
        decimal stock = opening;
        // The end day is exclusive, so a stock-out on asOf itself is not counted; from at or after
        // asOf returns an empty map.
        for (DateTime day = from.Date; day < asOf.Date; day = day.AddDays(1))
        {
            if (changeByDay.TryGetValue(day, out decimal change))
            {
                // The day's change applies before the check, so a delivery that day can clear a
                // stock-out.
                stock += change;
            }
            if (stock <= 0)
            {
                // Only months with a stock-out get a key, which keeps months without any out of
                // the result.
                outs[(day.Year, day.Month)] = outs.GetValueOrDefault((day.Year, day.Month)) + 1;
            }
        }
        return outs;
    }
}
