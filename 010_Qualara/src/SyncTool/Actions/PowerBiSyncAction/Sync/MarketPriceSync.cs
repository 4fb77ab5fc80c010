using System;
using System.Data;
using Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Custom — publishes the canonical market-price benchmark into dim_products.
///
/// The benchmark is a cohort figure: per EAN the median (plus spread) of what the
/// *other* participating customers pay. It says nothing about any single customer's
/// volume, suppliers or commercial terms, and it is delivered only where the
/// contributor floor is met. The cohort is read from its own database and
/// materialised on this tenant's own Azure SQL before it is published as
/// benchmark_* columns on dim_products.
/// </summary>
internal class MarketPriceSync : BasePowerBiSync
{
    public override string EntityName => "dim_products_benchmark";

    public MarketPriceSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

    public override int Sync()
    {
        // A blank or whitespace connection string means this customer has not opted in; existing
        // benchmark columns are left as they are.
        if (string.IsNullOrWhiteSpace(Ctx.MarketPriceConnectionString))
        {
            Log("No market-price source configured — skipping (the benchmark is opt-in per customer).");
            return 0;
        }

        var ownSchema = "Tenant_" + Ctx.SaperaTenantId;
        Log($"Reading the benchmark for EANs bought by at least {Ctx.MarketPriceMinContributors} other customers...");
        // The own tenant is excluded by platform plus schema, so the benchmark never includes this
        // customer's own purchases.
        var cohort = ReadCohort(ownSchema);
        // When no EAN reaches the floor, previously published figures are cleared rather than left
        // stale.
        if (cohort.Rows.Count == 0)
        {
            Log("No EAN reached the contributor floor — nothing published.");
            ClearAll();
            return 0;
        }

        Log($"{cohort.Rows.Count:N0} EAN(s) with a benchmark — writing to dim_products...");
        return Publish(cohort);
    }

    /// <summary>
    /// Per EAN, the median and spread of what the *other* customers paid.
    /// Unit price = amount / qty, median rather than mean so one freight invoice
    /// doesn't drag the benchmark. Computed in SQL, where the engine sorts.
    /// </summary>
    private DataTable ReadCohort(string tenantSchema)
    {
        var t = NewStaging();

        // Rows with qty 0 or less are dropped before dividing, and NULLIF guards the division
        // anyway. Contributors counts rows per EAN, not distinct tenants. PERCENTILE_CONT
        // interpolates: unit prices 10, 20, 30, 40 give p25 17.5, median 25, p75 32.5. DISTINCT
        // collapses the per-row window results to one row per EAN.
        const string sql = """
			WITH others AS (
				SELECT ean, amount / NULLIF(qty, 0) AS unit_price
				FROM mkt_contribution
				WHERE NOT (platform = @platform AND tenant_schema = @schema)
				  AND qty > 0
			),
			cohort AS (
				SELECT DISTINCT
					ean,
					COUNT(*) OVER (PARTITION BY ean) AS contributors,
					PERCENTILE_CONT(0.25) WITHIN GROUP (ORDER BY unit_price) OVER (PARTITION BY ean) AS p25,
					PERCENTILE_CONT(0.50) WITHIN GROUP (ORDER BY unit_price) OVER (PARTITION BY ean) AS median,
					PERCENTILE_CONT(0.75) WITHIN GROUP (ORDER BY unit_price) OVER (PARTITION BY ean) AS p75
				FROM others
			)
			SELECT ean, p25, median, p75,
			       CASE WHEN contributors >= @high THEN N'Høj' ELSE N'Middel' END AS reliability
			FROM cohort
			WHERE contributors >= @min;
			""";

        using var conn = new SqlConnection(Ctx.MarketPriceConnectionString);
        SqlResilience.Open(conn, Ctx.ReportProgress, Ctx.CancellationToken);
        using var cmd = new SqlCommand(sql, conn);
        cmd.CommandTimeout = 900;
        cmd.Parameters.Add("@platform", SqlDbType.NVarChar, 20).Value = Ctx.SaperaPlatform;
        cmd.Parameters.Add("@schema", SqlDbType.NVarChar, 50).Value = tenantSchema;
        cmd.Parameters.Add("@min", SqlDbType.Int).Value = Ctx.MarketPriceMinContributors;
        cmd.Parameters.Add("@high", SqlDbType.Int).Value = Ctx.MarketPriceHighReliabilityContributors;

        using var r = cmd.ExecuteReader();
        // One timestamp is taken for the whole batch, so every EAN in a run shares the same
        // benchmark_updated_at.
        var computedAt = DateTimeOffset.Now;
        while (r.Read())
            t.Rows.Add(r.GetString(0), r.GetDouble(1), r.GetDouble(2), r.GetDouble(3), r.GetString(4), computedAt);
        return t;
    }

    /// <summary>Materialise the cohort beside dim_products, then copy every match onto it.</summary>
    private int Publish(DataTable staging)
    {
        using var conn = OpenAzureSql();

		// The temp table lives only for this connection, so every later step must reuse conn.
		Execute(conn, """
			DROP TABLE IF EXISTS #benchmark;
			CREATE TABLE #benchmark (
				ean NVARCHAR(50) NOT NULL PRIMARY KEY,
				benchmark_p25 DECIMAL(28,6) NULL,
				benchmark_median DECIMAL(28,6) NULL,
				benchmark_p75 DECIMAL(28,6) NULL,
				benchmark_reliability NVARCHAR(10) NULL,
				benchmark_updated_at DATETIMEOFFSET NULL);
			""");

        using (var bulk = new SqlBulkCopy(conn) { DestinationTableName = "#benchmark", BulkCopyTimeout = 600 })
        {
            // Mapping by name lets the staging column order differ from the temp table.
            foreach (DataColumn c in staging.Columns) bulk.ColumnMappings.Add(c.ColumnName, c.ColumnName);
            bulk.WriteToServer(staging);
        }

        //Clear first so an EAN that left the cohort falls back to NULL rather
        //than keeping the last published figure.
		Execute(conn, """
			UPDATE dim_products
			SET benchmark_p25 = NULL, benchmark_median = NULL, benchmark_p75 = NULL,
			    benchmark_reliability = NULL, benchmark_updated_at = NULL
			WHERE benchmark_median IS NOT NULL;
			""");

        // The source EAN is trimmed on both sides before matching; cohort EANs are compared as
        // stored.
        Execute(conn, """
			UPDATE p
			SET p.benchmark_p25 = b.benchmark_p25,
			    p.benchmark_median = b.benchmark_median,
			    p.benchmark_p75 = b.benchmark_p75,
			    p.benchmark_reliability = b.benchmark_reliability,
			    p.benchmark_updated_at = b.benchmark_updated_at
			FROM dim_products p
			JOIN #benchmark b ON b.ean = LTRIM(RTRIM(p.ean));
			""");

        // The count is read after the update, so it reports products actually matched, not cohort
        // size.
        var matched = Scalar(conn, "SELECT COUNT(*) FROM dim_products WHERE benchmark_median IS NOT NULL");
        Execute(conn, "DROP TABLE IF EXISTS #benchmark;");

        Log($"{matched:N0} of this customer's products matched a benchmark.");
        return matched;
    }

    private void ClearAll()
    {
        using var conn = OpenAzureSql();
        Execute(conn, """
			UPDATE dim_products
			SET benchmark_p25 = NULL, benchmark_median = NULL, benchmark_p75 = NULL,
			    benchmark_reliability = NULL, benchmark_updated_at = NULL
			WHERE benchmark_median IS NOT NULL;
			""");
    }

    private static int Scalar(SqlConnection conn, string sql)
    {
        using var cmd = new SqlCommand(sql, conn);
        cmd.CommandTimeout = 300;
        var result = cmd.ExecuteScalar();
        // COUNT(*) always returns a row, but null and DBNull still map to 0.
        return result is null or DBNull ? 0 : Convert.ToInt32(result);
    }

    private static DataTable NewStaging()
    {
        var t = new DataTable();
        t.Columns.Add("ean", typeof(string));
        t.Columns.Add("benchmark_p25", typeof(double));
        t.Columns.Add("benchmark_median", typeof(double));
        t.Columns.Add("benchmark_p75", typeof(double));
        t.Columns.Add("benchmark_reliability", typeof(string));
        t.Columns.Add("benchmark_updated_at", typeof(DateTimeOffset));
        return t;
    }
}
