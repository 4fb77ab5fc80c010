/*
 * Estimates price elasticity from sales across many tenant databases on one SQL Server. LoadAsync
 * finds the tenant schemas, reads monthly sales per EAN and rounded unit price, keeps EANs sold by
 * enough dealers, and reduces each dealer, EAN and month to one row with a dominant shelf price.
 * Estimate passes those rows to Fit under three pairs of fixed effects. Fit removes both effects
 * from log units and log price by repeated group-mean subtraction before taking the slope.
 */
using System.Globalization;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Common.Analysis;

public static class CrossTenantElasticity
{
    /// <summary>
    /// Inserted as written into the SQL IN clause; only stock entries from these sources count as
    /// sales.
    /// </summary>
    private const string SaleSourceTypes = "('InvoiceItem','SaleOrderItem','SaleItem')";

    public static async Task<IReadOnlyList<DealerEanMonth>> LoadAsync(
        string serverConnectionString, DateTime from, DateTime to, int minimumDealers,
        Action<string>? progress, CancellationToken cancellationToken)
    {
        var builder = new SqlConnectionStringBuilder(serverConnectionString);
        var tenants = new List<(string DatabaseName, string Schema)>();

        await using (var connection = new SqlConnection(builder.ConnectionString))
        {
            await connection.OpenAsync(cancellationToken);

            var databases = new List<string>();
            await using (var command = new SqlCommand(
                "SELECT name FROM sys.databases WHERE name LIKE 'Qualara#Prod0%shadow#master#Inventory'", connection))
            await using (var reader = await command.ExecuteReaderAsync(cancellationToken))
                while (await reader.ReadAsync(cancellationToken)) databases.Add(reader.GetString(0));

            // All database names are read first, so that reader is closed before further commands
            // run on the same connection.
            foreach (var db in databases)
            {
                await using var command = new SqlCommand(
                    $"SELECT DISTINCT TABLE_SCHEMA FROM [{db.Replace("]", "]]")}].INFORMATION_SCHEMA.TABLES " +
                    "WHERE TABLE_NAME = 'StockEntries' AND TABLE_SCHEMA LIKE 'Tenant[_]%'", connection);
                await using var reader = await command.ExecuteReaderAsync(cancellationToken);
                while (await reader.ReadAsync(cancellationToken)) tenants.Add((db, reader.GetString(0)));
            }
        }

        var lines = new List<(string Dealer, string Ean, DateTime Month, double Price, double Units, double Sales)>();
        foreach (var (db, schema) in tenants)
        {
            // The dealer key joins the trimmed database name with the schema, so two schemas in
            // one database stay separate dealers.
            var dealer = db.Replace("Qualara#", "").Replace("#master#Inventory", "") + "/" + schema;
            // A SqlException for one tenant is reported through progress, and that tenant is
            // skipped; other exceptions propagate.
            try
            {
                builder.InitialCatalog = db;
                await using var connection = new SqlConnection(builder.ConnectionString);
                await connection.OpenAsync(cancellationToken);
                // Grouping by EAN, month and unit price rounded to whole units gives one line per
                // price point. Units turn positive by negating the summed negative counts.
                await using var command = new SqlCommand($"""
                    SELECT p.GlobalTradeItemNumber, DATEFROMPARTS(YEAR(se.StockDate), MONTH(se.StockDate), 1),
                           ROUND(ABS(se.SalesAmountBeforeDiscount) / -se.[Count], 0), -SUM(se.[Count]), ABS(SUM(se.SalesAmount))
                    FROM [{schema.Replace("]", "]]")}].StockEntries se JOIN [{schema.Replace("]", "]]")}].Products p ON p.Id = se.Product_Id
                    WHERE se.ExternalReference_SourceType IN {SaleSourceTypes} AND se.[Count] < 0 AND se.SalesAmountBeforeDiscount <> 0
                      AND se.StockDate >= @from AND se.StockDate < @to
                      AND p.GlobalTradeItemNumber IS NOT NULL AND LEN(p.GlobalTradeItemNumber) BETWEEN 8 AND 14
                    GROUP BY p.GlobalTradeItemNumber, DATEFROMPARTS(YEAR(se.StockDate), MONTH(se.StockDate), 1), ROUND(ABS(se.SalesAmountBeforeDiscount) / -se.[Count], 0)
                    """, connection) { CommandTimeout = 1800 };
                command.Parameters.AddWithValue("@from", from);
                command.Parameters.AddWithValue("@to", to);
                await using var reader = await command.ExecuteReaderAsync(cancellationToken);
                while (await reader.ReadAsync(cancellationToken))
                    lines.Add((dealer, reader.GetString(0).Trim(), reader.GetDateTime(1),
                        Convert.ToDouble(reader.GetValue(2), CultureInfo.InvariantCulture),
                        Convert.ToDouble(reader.GetValue(3), CultureInfo.InvariantCulture),
                        Convert.ToDouble(reader.GetValue(4), CultureInfo.InvariantCulture)));
            }
            catch (SqlException exception) { progress?.Invoke($"{dealer}: {exception.Message}"); }
        }
        progress?.Invoke($"{tenants.Count} lejere læst, {lines.Count} linjer.");

        // An EAN is kept only if at least minimumDealers distinct dealers sold it in the period.
        var shared = lines.GroupBy(it => it.Ean)
            .Where(it => it.Select(line => line.Dealer).Distinct().Count() >= minimumDealers)
            .Select(it => it.Key).ToHashSet();

        return lines.Where(it => shared.Contains(it.Ean))
            .GroupBy(it => (it.Dealer, it.Ean, it.Month))
            .Select(it =>
            {
                var total = it.Sum(line => line.Units);
                // The positive-price line with the most units sets the shelf price, and it must
                // hold 70% of the units. If there is no such line, the default tuple has zero
                // units and fails. Example: 8 units at 100 and 2 at 90 gives total 10 and 8 >= 7,
                // so the shelf price is 100; 6 and 4 is dropped.
                var main = it.Where(line => line.Price > 0).OrderByDescending(line => line.Units).FirstOrDefault();
                return main.Units >= 0.7 * total && total > 0
                    ? new DealerEanMonth(it.Key.Dealer, it.Key.Ean, it.Key.Month, total, main.Price,
                        it.Sum(line => line.Sales) / total)
                    : null!;
            })
            .Where(it => it is not null).OfType<DealerEanMonth>().ToList();
    }

    public static IReadOnlyList<CrossTenantEstimate> Estimate(IReadOnlyList<DealerEanMonth> rows)
    {
        // The first two fits keep only EAN and month pairs seen at two or more dealers, because a
        // single row is fully absorbed by its own effect.
        var analysable = rows.GroupBy(it => (it.Ean, it.Month)).Where(it => it.Count() >= 2)
            .SelectMany(it => it).ToList();
        // The third fit uses all rows and compares one dealer's prices for one EAN across months.
        return
        [
            Fit("På tværs af forhandlere (EAN×måned + forhandler)", analysable,
                it => (it.Ean, it.Month), it => it.Dealer),
            Fit("På tværs af forhandlere (EAN×måned + forhandler×EAN-gruppe)", analysable,
                it => (it.Ean, it.Month), it => (it.Dealer, it.Ean.Length >= 7 ? it.Ean[..7] : it.Ean)),
            Fit("Hos den enkelte forhandler over tid (forhandler×EAN + EAN×måned)", rows,
                it => (it.Dealer, it.Ean), it => (it.Ean, it.Month)),
        ];
    }

    private static CrossTenantEstimate Fit<TA, TB>(string name, IReadOnlyList<DealerEanMonth> rows,
        Func<DealerEanMonth, TA> first, Func<DealerEanMonth, TB> second)
    {
        var y = rows.Select(it => Math.Log(it.Units)).ToArray();
        var x = rows.Select(it => Math.Log(it.ShelfPrice)).ToArray();
        var a = rows.Select(first).ToArray();
        var b = rows.Select(second).ToArray();
        // Alternating subtraction of both group means, in place, approaches data with both effects
        // removed. It stops once a pass removes less than 1e-8 per row in total, or after 50
        // passes.
        for (var pass = 0; pass < 50; pass++)
        {
            if (Subtract(y, a) + Subtract(y, b) + Subtract(x, a) + Subtract(x, b) < 1e-8 * y.Length) break;
        }

        var variation = 0.0;
        var covariation = 0.0;
        for (var index = 0; index < x.Length; index++) { variation += x[index] * x[index]; covariation += x[index] * y[index]; }
        // Beta is the through-origin slope of demeaned log units on log price. It is NaN when the
        // prices have no variation left.
        var beta = variation > 1e-12 ? covariation / variation : double.NaN;

        var resid = new Dictionary<string, double>();
        // Scores x times residual are summed per EAN. Cleaned is the root of their squared sum
        // over the price variation, the form of a standard error clustered by EAN.
        for (var index = 0; index < x.Length; index++)
            resid[rows[index].Ean] = resid.GetValueOrDefault(rows[index].Ean) + x[index] * (y[index] - beta * x[index]);
        var cleaned = variation > 1e-12 ? Math.Sqrt(resid.Values.Sum(it => it * it)) / variation : double.NaN;

        return new CrossTenantEstimate(name, beta, cleaned, rows.Count,
            rows.Select(it => it.Ean).Distinct().Count(), rows.Select(it => it.Dealer).Distinct().Count());
    }

    /// <summary>
    /// Example: values 1 and 3 under one key have mean 2 and become -1 and 1. The return value, the
    /// sum of absolute means subtracted, is 4.
    /// </summary>
    private static double Subtract<T>(double[] values, T[] keys)
    {
        var totals = new Dictionary<T, (double Sum, int Count)>();
        for (var index = 0; index < values.Length; index++)
        {
            var group = totals.GetValueOrDefault(keys[index]);
            totals[keys[index]] = (group.Sum + values[index], group.Count + 1);
        }
        var maximum = 0.0;
        for (var index = 0; index < values.Length; index++)
        {
            var share = totals[keys[index]].Sum / totals[keys[index]].Count;
            values[index] -= share;
            maximum += Math.Abs(share);
        }
        return maximum;
    }
}
