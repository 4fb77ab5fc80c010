/*
 * Compares the wanted start of the detailed stock window with the start recovered from the opening
 * rows (negative ids) in fact_stock_entries. It then does nothing, resets sync state for three
 * tables so they are fetched again, or compacts. Compacting folds the stock entries before the
 * cutoff into per-key opening rows in one transaction. It then purges earlier non-stock entries
 * and orphaned appendix links over the same connection that Apply opens.
 */
using System;
using System.Threading;
using Qualara.Core;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

/// <summary>
/// Moves the detailed stock window when the configured stock
/// detail cutoff changes.
///
/// The current cutoff is not stored anywhere - it is read back from
/// what is in Azure SQL: the day right after the latest compacted row.
/// </summary>
internal sealed class CutoffCompactor
{
	/// <summary>
	/// Rows per DELETE in the batched loops; the orphan link purge repeats 50000 as a literal, so
	/// changing this leaves that loop alone.
	/// </summary>
	private const int DeleteBatchSize = 50000;
	private const int LongRunningTimeoutSeconds = 3600;

	private readonly PowerBiSyncContext _ctx;

	public CutoffCompactor(PowerBiSyncContext ctx)
	{
		_ctx = ctx;
	}

	/// <summary>
	/// Uses the local date. With start month 7 and today in March of year Y, the current financial
	/// year began in July of Y-1, so the result is 1 July of Y-2.
	/// </summary>
	public static DateTimeOffset FirstDayOfPreviousFinancialYear(int financialYearStartMonth)
	{
		var now = DateTime.Today;
		var currentStart = now.Month >= financialYearStartMonth ? now.Year : now.Year - 1;
		return new DateTimeOffset(new DateTime(currentStart - 1, financialYearStartMonth, 1), TimeSpan.Zero);
	}

	public void Apply(DateTimeOffset wanted, SyncStateManager state)
	{
		using var conn = new Microsoft.Data.SqlClient.SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);

		// An empty table means nothing has synced yet, so there is nothing to fold.
		var hasRows = Scalar(conn, "SELECT TOP 1 1 FROM fact_stock_entries");
		if (hasRows is null)
		{
			Log($"Stock detail window starts {wanted:yyyy-MM-dd} (first day of the previous financial year). Nothing synced yet, so the first sync will apply it.");
			return;
		}

		var applied = ReadAppliedCutoff(conn);
		if (applied == wanted)
		{
			Log($"Stock detail window already starts {wanted:yyyy-MM-dd}.");
			return;
		}

		// Folded entries cannot be unfolded, so moving earlier resets sync state instead of
		// deleting anything. A null applied cutoff falls through to compaction, which folds
		// everything before wanted.
		if (applied is not null && wanted < applied.Value)
		{
			Log($"Stock detail window moves back from {applied:yyyy-MM-dd} to {wanted:yyyy-MM-dd}. Those entries were collapsed into the opening balance and cannot be restored locally — fact_stock_entries, fact_non_stock_entries and dim_appendix_link are reset so this run fetches them from Sapera again. Expect a long run.");
			state.Reset("fact_stock_entries");
			state.Reset("fact_non_stock_entries");
			state.Reset("dim_appendix_link");
			return;
		}

		var previous = applied is null ? "the beginning of time" : $"{applied:yyyy-MM-dd}";
		Log($"Stock detail window moves forward from {previous} to {wanted:yyyy-MM-dd}. Folding the entries before it into the opening balance...");
		Compact(conn, wanted);
	}

	/// <summary>
	/// Opening rows are dated the day before their cutoff, so an opening stock_date of day D gives
	/// cutoff D+1. With no negative-id rows, MAX is NULL and this returns null.
	/// </summary>
	private static DateTimeOffset? ReadAppliedCutoff(Microsoft.Data.SqlClient.SqlConnection conn)
	{
		var value = Scalar(conn, "SELECT MAX(stock_date) FROM fact_stock_entries WHERE id < 0");
		if (value is not DateTime opening)
			return null;

		return new DateTimeOffset(opening.Date.AddDays(1), TimeSpan.Zero);
	}

	private void Compact(Microsoft.Data.SqlClient.SqlConnection conn, DateTimeOffset cutoff)
	{
		var cut = cutoff.ToString("yyyy-MM-dd");
		var opening = cutoff.AddDays(-1).ToString("yyyy-MM-dd");

		// Earlier opening rows also lie before the new cutoff and are folded again from their
		// stored cost_amount. XACT_ABORT makes a failure roll back both the deletion and the
		// insertion. Ids count down from -1, and unit prices are averages: count 4 and cost 100
		// give cost_price 25, and a zero count gives 0. Keys whose count and cost both sum to zero
		// get no row.
		var sql = $@"
			IF OBJECT_ID('tempdb..#primo') IS NOT NULL DROP TABLE #primo;
			SELECT
				ou_id, product_id, variant_id, instance_id, stock_location_id,
				SUM([count])         AS total_count,
				SUM(CASE WHEN id < 0 THEN cost_amount ELSE [count] * cost_price END) AS total_cost_amount,
				SUM(sales_amount)    AS total_sales_amount,
				SUM(discount_amount) AS total_discount_amount
			INTO #primo
			FROM fact_stock_entries
			WHERE stock_date < '{cut}'
			GROUP BY ou_id, product_id, variant_id, instance_id, stock_location_id
			HAVING SUM([count]) <> 0 OR SUM(CASE WHEN id < 0 THEN cost_amount ELSE [count] * cost_price END) <> 0;

			SET XACT_ABORT ON;
			BEGIN TRANSACTION;

			DECLARE @deleted INT = 1;
			WHILE @deleted > 0
			BEGIN
				DELETE TOP ({DeleteBatchSize}) FROM fact_stock_entries WHERE stock_date < '{cut}';
				SET @deleted = @@ROWCOUNT;
			END;

			INSERT INTO fact_stock_entries
			(
				id, stock_date, financial_date,
				ou_id, product_id, variant_id, instance_id,
				kind, [count], reserved_count,
				cost_price, sales_price, cost_amount, sales_amount,
				customer_actor_id, supplier_actor_id, source_ou_id,
				source_type, source_id,
				discount_per_unit, discount_amount, vat_rate,
				created_at, updated_at,
				metadata_record_id, metadata_record_name,
				stock_location_id, operator_id, original_operator_id, is_instance_purchase
			)
			SELECT
				-ROW_NUMBER() OVER (ORDER BY ou_id, product_id, ISNULL(variant_id, -1), ISNULL(instance_id, -1), ISNULL(stock_location_id, -1)),
				'{opening}', '{opening}',
				ou_id, product_id, variant_id, instance_id,
				0, total_count, 0,
				CASE WHEN total_count <> 0 THEN total_cost_amount / total_count ELSE 0 END,
				CASE WHEN total_count <> 0 THEN total_sales_amount / total_count ELSE 0 END,
				total_cost_amount, total_sales_amount,
				NULL, NULL, NULL,
				'Primo', NULL,
				0, total_discount_amount, NULL,
				SYSDATETIMEOFFSET(), SYSDATETIMEOFFSET(),
				NULL, NULL,
				stock_location_id, NULL, NULL, 0
			FROM #primo;

			COMMIT TRANSACTION;

			DROP TABLE #primo;";

		Execute(conn, sql);
		Log($"  Opening balance rebuilt at {opening}.");

		// Non-stock entries are deleted without a summary and outside the opening-balance
		// transaction, so a failure here leaves the stock compaction committed.
		var purged = $@"
			DECLARE @deleted INT = 1;
			WHILE @deleted > 0
			BEGIN
				DELETE TOP ({DeleteBatchSize}) FROM fact_non_stock_entries WHERE registration_date < '{cut}';
				SET @deleted = @@ROWCOUNT;
			END;";

		Execute(conn, purged);
		Log($"  Non-stock entries before the window removed.");

		// Runs after the stock deletion, so links that matched only deleted entries, and now match
		// no remaining row, are removed.
		const string PurgeOrphanLinks = @"
			DECLARE @deleted INT = 1;
			WHILE @deleted > 0
			BEGIN
				DELETE TOP (50000) l
				FROM dim_appendix_link l
				WHERE NOT EXISTS (
					SELECT 1 FROM fact_stock_entries se WHERE se.key_stock_appendix = l.key_stock_appendix
				);
				SET @deleted = @@ROWCOUNT;
			END;";

		Execute(conn, PurgeOrphanLinks);
		Log($"  Orphaned appendix links removed.");
	}

	private void Log(string message)
	{
		_ctx.ReportProgress?.Invoke(message);
	}

	/// <summary>
	/// Maps both no result and DBNull to null, so callers can test with is null or a type pattern.
	/// </summary>
	private static object Scalar(Microsoft.Data.SqlClient.SqlConnection conn, string sql)
	{
		using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn)
		{
			CommandTimeout = 120
		};
		var result = cmd.ExecuteScalar();
		return result == null || result == DBNull.Value ? null : result;
	}

	private static void Execute(Microsoft.Data.SqlClient.SqlConnection conn, string sql)
	{
		using var cmd = new Microsoft.Data.SqlClient.SqlCommand(sql, conn)
		{
			CommandTimeout = LongRunningTimeoutSeconds
		};
		cmd.ExecuteNonQuery();
	}
}
