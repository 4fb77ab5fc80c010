namespace Qualara.SyncTool.Common.Analysis;

/// <summary>Rullende backtest af efterspørgselsprognoser pr. salgssegment.</summary>
public static class DemandBacktest {

	/// <summary>Kør rullende historikbacktest: for hvert oprindelsespunkt træner hver forecaster på datoer før origin og scorer de næste horizon måneder. Segment bestemmes før validering, så modellerne konkurrerer på produkter med samme salgstempo.</summary>
	public static IReadOnlyList<Score> Run(IReadOnlyList<MinMaxItem> items, IReadOnlyList<DateTime> origins, IReadOnlyList<IDemandForecaster> forecasters, int horizon = 6) {
		var rows = new List<(string Forecaster, string Segment, double Mae, double Err, double ActualAbs, int N, double Gap, double Total, int Items)>();

		foreach (var origin in origins) {
			// Only items with a sale in the 12 months before origin and a month row for every
			// horizon month are scored, so each item can supply all horizon months.
			var score = items.Where(it => DemandHistory.Before(it, origin, 12).Any(month => month.Sold > 0) && Enumerable.Range(0, horizon).All(h => it.Months.Any(month => month.Start == origin.AddMonths(h)))).ToList();
			foreach (var forecaster in forecasters) {
				// Fit gets every item, not just the scored ones, and is called again for each
				// origin.
				forecaster.Fit(items, origin);
				// Segments are computed per origin, so one item can change segment between
				// origins.
				foreach (var segment in score.GroupBy(it => Segment(it, origin))) {
					double abs = 0, err = 0, actual = 0, gap = 0, segmentActual = 0;
					int n = 0;
					foreach (var item in segment) {
						var values = forecaster.Forecast(item, origin, horizon);
						double itemActual = 0, itemForecast = 0;
						for (var h = 0; h < horizon; h++) {
							var actualMonth = DemandHistory.At(item, origin.AddMonths(h));
							// Months fully out of stock are skipped, since sales there do not show
							// demand; n counts only the months scored.
							if (actualMonth.DaysOut >= actualMonth.Days) continue;
							// Negative net sales, such as returns, count as zero demand.
							var actualQuantity = (double)Math.Max(0m, actualMonth.Sold);
							abs += Math.Abs((double)values[h] - actualQuantity);
							err += (double)values[h] - actualQuantity;
							actual += actualQuantity;
							itemActual += actualQuantity;
							itemForecast += (double)values[h];
							n++;
						}
						// Per-item volume gap lets monthly errors offset within an item but not
						// across items.
						gap += Math.Abs(itemForecast - itemActual);
						segmentActual += itemActual;
					}
					rows.Add((forecaster.Name, segment.Key, abs, err, actual, n, gap, segmentActual, segment.Count()));
				}
			}
		}

		// Sums are pooled over origins before dividing, so larger origins weigh more; the floors
		// of 1 and 1e-9 keep empty groups from dividing by zero.
		return rows.GroupBy(it => (it.Forecaster, it.Segment))
			.Select(it => new Score(it.Key.Forecaster, it.Key.Segment, it.Sum(row => row.Items), it.Sum(row => row.Mae) / Math.Max(1, it.Sum(row => row.N)), it.Sum(row => row.Err) / Math.Max(1e-9, it.Sum(row => row.ActualAbs)), it.Sum(row => row.Gap) / Math.Max(1e-9, it.Sum(row => row.Total))))
			.OrderBy(it => it.Segment)
			.ThenBy(it => it.TotalWape).ToList();
	}

	/// <summary>Salgssegment efter antal måneder med salg i de 12 måneder før origin: langsomme, mellem og hurtige sælgere.</summary>
	public static string Segment(MinMaxItem item, DateTime origin) {
		var active = DemandHistory.Before(item, origin, 12).Count(it => it.Sold > 0);
		// The digit prefix makes ordering by segment put fast, then medium, then slow.
		if (active < 3) return "3 langsom (1-2 mdr.)";
		if (active < 6) return "2 mellem (3-5 mdr.)";
		return "1 hurtig (6+ mdr.)";
	}

	/// <summary>Sammenfattet backtest pr. forecaster og salgstempo-segment.</summary>
	public sealed record Score(string Forecaster, string Segment, int Items, double MonthMae, double Bias, double TotalWape);
}
