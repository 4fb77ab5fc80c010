using System.Text.RegularExpressions;

using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Common.Analysis;

/// <summary>
/// Finder prisændringer for hele flåden og lader os måle, hvad de gjorde ved afsætningen.
/// En prisændring er en måned, hvor en models pris skifter og holder sig på ét nyt niveau over
/// hele kvartalet til hver side. Engangstilbud falder derfor bort, fordi kvartalet på hver side
/// straks falder tilbage til det gamle niveau. Pris og salg regnes fra lagerposterne
/// (ExternalReference_SourceType i ('InvoiceItem','SaleOrderItem','SaleItem') og negativt Count),
/// så hele flådens salg medregnes.
/// </summary>
public static class PriceChangeStudy
{
    // Salget hentes fra alle tre kildetyper.
    private const string SaleSourceTypes = "('InvoiceItem','SaleOrderItem','SaleItem')";
    private const int Window = 3;

    public static async Task<IReadOnlyList<PriceChangeEvent>> FindAsync(
        string connectionString, string schema, DateTime from, DateTime to,
        CancellationToken cancellationToken)
    {
        // The schema name is put straight into the SQL text because it cannot be a parameter, so
        // only names of the form Tenant_ followed by digits are allowed.
        if (!Regex.IsMatch(schema, @"^Tenant_\d+$"))
        {
            throw new ArgumentException("Not a tenant schema: " + schema);
        }

        // Salget pr. produkt, organisatorisk enhed og pris pr. måned.
        var lines = new List<(int Product, int Ou, int? Category, DateTime Month, double Revenue, double Units)>();
        await using (var connection = new SqlConnection(connectionString))
        {
            await connection.OpenAsync(cancellationToken);
            // Rows are grouped by the rounded unit price, so each row is one price level for a
            // product, unit and month. Sales have a negative Count, so it is negated to give units
            // sold.
            await using var command = new SqlCommand($@"
SELECT se.Product_Id, se.OrganizationalUnitId, MAX(p.CategoryId), DATEFROMPARTS(YEAR(se.StockDate), MONTH(se.StockDate), 1),
       ROUND(ABS(se.SalesAmountBeforeDiscount) / -se.[Count], 0), -SUM(se.[Count])
FROM {schema}.StockEntries se JOIN {schema}.Products p ON p.Id = se.Product_Id AND p.Kind = 1
WHERE se.ExternalReference_SourceType IN {SaleSourceTypes} AND se.[Count] < 0 AND se.SalesAmountBeforeDiscount <> 0
  AND se.StockDate >= @from AND se.StockDate < @to
GROUP BY se.Product_Id, se.OrganizationalUnitId, DATEFROMPARTS(YEAR(se.StockDate), MONTH(se.StockDate), 1),
         ROUND(ABS(se.SalesAmountBeforeDiscount) / -se.[Count], 0)", connection)
            { CommandTimeout = 1800 };
            // The upper bound is exclusive. The year-before check compares months against from, so
            // from should fall on the first of a month.
            command.Parameters.AddWithValue("@from", from);
            command.Parameters.AddWithValue("@to", to);
            await using var reader = await command.ExecuteReaderAsync(cancellationToken);
            while (await reader.ReadAsync(cancellationToken))
            {
                lines.Add((reader.GetInt32(0), reader.GetInt32(1), reader.IsDBNull(2) ? null : reader.GetInt32(2),
                    reader.GetDateTime(3), Convert.ToDouble(reader.GetValue(4), System.Globalization.CultureInfo.InvariantCulture),
                    Convert.ToDouble(reader.GetValue(5), System.Globalization.CultureInfo.InvariantCulture)));
            }
        }

        // Solgte enheder pr. model og måned og det prisniveau, der står for mindst 70 % af dem.
        var months = lines.GroupBy(it => (it.Product, it.Ou, it.Month))
            .ToDictionary(it => it.Key, it =>
            {
                var units = it.Sum(line => line.Units);
                var mode = it.Where(line => line.Revenue > 0).OrderByDescending(line => line.Units).FirstOrDefault();
                // The level is null when no single price covers at least 70 % of the month's
                // units. For example, 7 of 10 units at one price gives a level, but 6 of 10 does
                // not. Months without a level drop out of the series.
                return (Units: units, Level: mode.Units >= 0.7 * units ? mode.Revenue : (double?)null,
                    Category: it.First().Category);
            });
        // Products without a category fall into category 0, so they are counted in one shared
        // pool.
        var categoryUnits = months.GroupBy(it => (it.Value.Category.GetValueOrDefault(), it.Key.Ou, it.Key.Month))
            .ToDictionary(it => it.Key, it => it.Sum(month => month.Value.Units));

        var result = new List<PriceChangeEvent>();
        foreach (var model in months.GroupBy(it => (it.Key.Product, it.Key.Ou)))
        {
            var series = model.Where(it => it.Value.Level.HasValue).OrderBy(it => it.Key.Month).ToList();
            for (var index = 1; index < series.Count; index++)
            {
                var oldPrice = series[index - 1].Value.Level!.Value;
                var newPrice = series[index].Value.Level!.Value;
                // Skift under ca. 3 % tæller ikke som prisændring.
                if (Math.Abs(Math.Log(newPrice / oldPrice)) < 0.03)
                {
                    continue;
                }

                var month = series[index].Key.Month;
                // Only months that have a level are checked against the window. Months with no
                // sales or no dominant price are not tested here.
                var before = series.Where(it => it.Key.Month >= month.AddMonths(-Window) && it.Key.Month < month).ToList();
                var after = series.Where(it => it.Key.Month >= month && it.Key.Month < month.AddMonths(Window)).ToList();
                // At least two of the three months from the change onward must have a level. The
                // months before may have none at all.
                if (!before.All(it => SameLevel(it.Value.Level!.Value, oldPrice)) || !after.All(it => SameLevel(it.Value.Level!.Value, newPrice)) || after.Count < 2)
                {
                    continue;
                }

                var (product, ou) = model.Key;
                var category = model.First().Value.Category.GetValueOrDefault();
                var unitsBefore = 0.0;
                var unitsAfter = 0.0;
                var categoryBefore = 0.0;
                var categoryAfter = 0.0;
                foreach (var offset in Enumerable.Range(1, Window))
                {
                    // The model's own units are taken out, so the comparison is against the rest
                    // of the category in the same unit.
                    unitsBefore += Units(model.Key, month.AddMonths(-offset), months);
                    categoryBefore += CategoryUnits(category, ou, month.AddMonths(-offset), categoryUnits)
                        - Units(model.Key, month.AddMonths(-offset), months);
                }
                foreach (var offset in Enumerable.Range(0, Window))
                {
                    unitsAfter += Units(model.Key, month.AddMonths(offset), months);
                    categoryAfter += CategoryUnits(category, ou, month.AddMonths(offset), categoryUnits)
                        - Units(model.Key, month.AddMonths(offset), months);
                }
                // Small volumes are skipped. Requiring at least 5 category units before also keeps
                // the ratio below away from zero division.
                if (categoryBefore < 5 || categoryAfter < 5 || unitsBefore + unitsAfter < 2)
                {
                    continue;
                }
                // Modellens egne enheder i de samme måneder året før; de bruges kun, når året før
                // ligger inden for perioden, og modellen har et prisniveau mindst ni måneder før.
                var ownSeasonLast = 0.0;
                var ownSeasonThis = 0.0;
                foreach (var offset in Enumerable.Range(1, Window))
                {
                    // With the change in month m, the year-before windows are m-15 to m-13 and
                    // m-12 to m-10.
                    ownSeasonLast += Units(model.Key, month.AddMonths(-offset - 12), months);
                }
                foreach (var offset in Enumerable.Range(0, Window))
                {
                    ownSeasonThis += Units(model.Key, month.AddMonths(offset - 12), months);
                }
                // The year before only counts if m-15 lies inside the queried period and the model
                // already had a price level more than nine months before the change.
                var completeLastYear = month.AddMonths(-15) >= from && series.Any(it => it.Key.Month < month.AddMonths(-3 * Window));
                result.Add(new PriceChangeEvent(model.Key.Product, model.Key.Ou, model.First().Value.Category,
                    month, oldPrice, newPrice, unitsBefore, unitsAfter, categoryAfter / categoryBefore,
                    completeLastYear ? ownSeasonLast : null, completeLastYear ? ownSeasonThis : null));
            }
        }
        return result;
    }

    /// <summary>
    /// Estimerer effekten pr. prisændring med en vægtet regression gennem nulpunktet, vægtet med
    /// de solgte enheder før og efter. Der estimeres for alle hændelser, for prisstigninger og
    /// prisfald hver for sig og for hver gruppe med mindst <paramref name="minimumEvents"/> hændelser.
    /// </summary>
    public static IReadOnlyList<PriceChangeEstimate> Estimate(IReadOnlyList<PriceChangeEvent> events,
        Func<PriceChangeEvent, string> group, int minimumEvents = 40, bool ownSeason = false)
    {
        // When ownSeason is set, the pool holds only events that have an own-season effect, so
        // every value this function reads exists.
        Func<PriceChangeEvent, double> effect = ownSeason ? (it => it.OwnSeasonEffect!.Value) : (it => it.Effect);
        var pool = ownSeason ? events.Where(it => it.OwnSeasonEffect.HasValue).ToList() : events.ToList();
        var result = new List<PriceChangeEstimate> { Fit("Alle", pool, effect) };
        result.Add(Fit("Prisstigninger", pool.Where(it => it.PriceChange > 0).ToList(), effect));
        result.Add(Fit("Prisfald", pool.Where(it => it.PriceChange < 0).ToList(), effect));
        // Groups smaller than minimumEvents are left out. The totals and the increase and decrease
        // rows are always returned, even when they are empty.
        result.AddRange(pool.GroupBy(group).Where(it => it.Count() >= minimumEvents).Select(it => Fit(it.Key, it.ToList(), effect)));
        return result;
    }

    private static PriceChangeEstimate Fit(string name, IReadOnlyList<PriceChangeEvent> events,
        Func<PriceChangeEvent, double> effect)
    {
        // Fewer than 5 events yields NaN for slope, error and median instead of a fit.
        if (events.Count < 5)
        {
            return new PriceChangeEstimate(name, events.Count, double.NaN, double.NaN, double.NaN);
        }
        var sxx = 0d;
        var sxy = 0d;
        foreach (var it in events)
        {
            var weight = it.UnitsBefore + it.UnitsAfter;
            sxx += weight * it.PriceChange * it.PriceChange;
            sxy += weight * it.PriceChange * effect(it);
        }
        // This is a slope through the origin: Σw·x·y / Σw·x². For example, one event with weight
        // 10, x 0.1 and y -0.2 gives -0.2/0.1 = -2. If every price change is zero, sxx is zero.
        var beta = sxy / sxx;
        // Vægtet restvarians til standardfejlen.
        var variance = 0d;
        var weightSum = 0d;
        foreach (var it in events)
        {
            var weight = it.UnitsBefore + it.UnitsAfter;
            variance += weight * Math.Pow(effect(it) - beta * it.PriceChange, 2);
            weightSum += weight;
        }
        // The weighted residual variance is scaled by n/(n-1) and divided by the weighted mean of
        // x² and by n to give the slope's standard error.
        var stdErr = Math.Sqrt(variance / weightSum * events.Count / (events.Count - 1) / (sxx / weightSum) / events.Count);
        // For an even count this takes the upper of the two middle values.
        var median = events.Select(it => it.PriceChange).OrderBy(it => it).ElementAt(events.Count / 2);
        return new PriceChangeEstimate(name, events.Count, beta, stdErr, median);
    }

    private static double Units((int Product, int Ou) key, DateTime month,
        Dictionary<(int Product, int Ou, DateTime Month), (double Units, double? Level, int? Category)> months)
    {
        return months.TryGetValue((key.Product, key.Ou, month), out var value) ? value.Units : 0d;
    }

    private static double CategoryUnits(int category, int ou, DateTime month,
        Dictionary<(int Category, int Ou, DateTime Month), double> categoryUnits)
    {
        return categoryUnits.GetValueOrDefault((category, ou, month));
    }

    // En pris ligger på niveauet, når den højst afviger 1,5 % fra det.
    internal static bool SameLevel(double price, double level) => Math.Abs(price / level - 1) <= 0.015;
}
