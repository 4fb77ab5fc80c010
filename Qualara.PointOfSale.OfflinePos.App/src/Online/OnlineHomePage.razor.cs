namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One day of the home revenue chart: the day's actual revenue next to the budget and last
/// year's revenue.
/// </summary>
public sealed record RevenueDay(DateOnly Date, decimal Actual, decimal Budget, decimal LastYear);

/// <summary>
/// A month or year aggregate: actual revenue, budget and last year next to each other, plus the
/// gross-margin percentage.
/// </summary>
public sealed record RevenuePeriod(decimal Actual, decimal Budget, decimal LastYear, decimal MarginPercent);

/// <summary>
/// Everything the online start page chart needs.
/// </summary>
public sealed record HomeChartData(
  IReadOnlyList<RevenueDay> Days,
  RevenuePeriod Month,
  RevenuePeriod Year,
  DateTimeOffset At
);
