using System;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Actions.SettlementActions
{
  public static class SettlementPeriod
  {
    /// <summary>
    /// Capped at 28 so the settlement day exists in every month, February included.
    /// </summary>
    public const int MaxSettlementDay = 28;

    /// <summary>
    /// Blank input gives Month. English and Norwegian spellings are accepted, ignoring case; any
    /// other value throws.
    /// </summary>
    public static SettlementPeriodKind ParseKind(string? parameterValue)
    {
      if (string.IsNullOrWhiteSpace(parameterValue))
        return SettlementPeriodKind.Month;

      return parameterValue.Trim().ToLowerInvariant() switch
      {
        "month" or "måned" or "monthly" or "maaned" or "månedlig" or "maanedlig" => SettlementPeriodKind.Month,
        "quarter" or "kvartal" or "quarterly" or "kvartalsvis" => SettlementPeriodKind.Quarter,
        _ => throw new Exception("SettlementPeriod: '" + parameterValue + "' is not Month or Quarter")
      };
    }

    /// <summary>
    /// Blank input gives day 1; the value must be a whole number from 1 to 28.
    /// </summary>
    public static int ParseDay(string? parameterValue)
    {
      if (string.IsNullOrWhiteSpace(parameterValue))
        return 1;

      if (!int.TryParse(parameterValue.Trim(), out var day) || day is < 1 or > MaxSettlementDay)
        throw new Exception($"SettlementDay: '{parameterValue}' is not a day between 1 and {MaxSettlementDay}");

      return day;
    }

    /// <summary>
    /// Returns the last completed period, with the end falling 1 ms before the anchor. Example: now
    /// is 10 May, day 15, Month gives 1 Mar to 31 Mar 23:59:59.999, because 10 is before the
    /// settlement day. Quarter on 20 May gives 1 Jan to 31 Mar.
    /// </summary>
    public static (DateTimeOffset Start, DateTimeOffset End) GetPeriod(DateTimeOffset now, SettlementPeriodKind kind, int settlementDay)
    {
      // the first day of the current month
      var monthStart = new DateTimeOffset(now.Year, now.Month, 1, 0, 0, 0, now.Offset);

      // when the settlement day has not been reached yet, the period
      // is anchored one month earlier
      var periodAnchor = now.Day < settlementDay ? monthStart.AddMonths(-1) : monthStart;

      // For a quarter, the anchor month is rounded down to the first month of its quarter, e.g.
      // May becomes April.
      var end = kind switch
      {
        SettlementPeriodKind.Month => periodAnchor,
        SettlementPeriodKind.Quarter => new DateTimeOffset(periodAnchor.Year, (periodAnchor.Month - 1) / 3 * 3 + 1, 1, 0, 0, 0, periodAnchor.Offset),
        _ => throw ExhaustiveMatch.Failed(kind)
      };

      var start = end.AddMonths(kind == SettlementPeriodKind.Quarter ? -3 : -1);

      // Pass the returned End here so the month or quarter it names is the completed period.
      return (start, end.AddMilliseconds(-1));
    }

    // the period as it is to be written on the invoice:
    // the month itself, or the quarter as Q followed by the number,
    // e.g. 3 or Q1
    public static string GetReferencePeriod(DateTimeOffset periodEnd, SettlementPeriodKind kind) =>
      kind == SettlementPeriodKind.Quarter
        ? $"Q{((periodEnd.Month - 1) / 3) + 1}"
        : periodEnd.Month.ToString();
  }
}
