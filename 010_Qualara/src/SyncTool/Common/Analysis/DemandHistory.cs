namespace Qualara.SyncTool.Common.Analysis;

// Salg korrigeret for, hvor mange dage varen faktisk stod til salg. Korrektionen
// bruges kun, når varen var udsolgt i et vist antal dage, og den har et loft.
public static class DemandHistory
{
    public static decimal? Corrected(MonthSales month, int soldOutDays = 7, decimal maxCorrection = 2m)
    {
        // A month sold out on every day has no observed demand and returns null.
        if (month.DaysOut >= month.Days) return null;
        var sold = Math.Max(0m, month.Sold);
        // Scales to a full month, e.g. 10 sold over 30 days with 10 out gives 15, capped at sold
        // times maxCorrection.
        return month.DaysOut >= soldOutDays
            ? Math.Min(sold * month.Days / (month.Days - month.DaysOut), sold * maxCorrection)
            : sold;
    }

    public static List<MonthSales> Before(MinMaxItem item, DateTime origin, int months = 12)
    {
        // Months before the first movement are excluded; without a movement, all months qualify.
        var firstMonth = item.FirstMovement is { } first ? new DateTime(first.Year, first.Month, 1) : DateTime.MinValue;
        var from = origin.AddMonths(-months);
        return [.. item.Months.Where(it => it.Start >= from && it.Start < origin && it.Start >= firstMonth)];
    }

    public static MonthSales? At(MinMaxItem item, DateTime month) => item.Months.FirstOrDefault(it => it.Start == month);

    public static bool IsWinter(int month) => month is 11 or 12 or 1 or 2 or >= 9 and <= 12;
}
