/*
 * Rebuilds three reporting tables that reconcile stock value against a FIFO valuation per key (org
 * unit, location, product, variant, instance). Sync first runs one batch on the source connection
 * that loads stock entries into #e, walks FIFO layers into #layer and keeps the diverging keys in
 * #keydiff. Three further queries on that same connection read key rows, per-entry drill rows and
 * per-day shifts into DataTables shaped by the Build…Staging helpers. Only after the source
 * connection closes does it open the warehouse connection and bulk-replace the three tables,
 * returning the row count written to fact_stock_fifo.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// Day / variant / instance level reconciliation of the FIFO layers against the stock value:
	///   fact_stock_fifo_entries : one row per stock entry of a divergent key with the FIFO layer its positive quantity sits in
	///   fact_stock_fifo_daily   : the days on which a key's FIFO-vs-book diff moved, with its delta
	///   fact_stock_fifo         : one row per key (org unit / location / product / variant / instance)
	///                             whose FIFO value differs from its stock value by more than 0.5
	/// </summary>
	/// <remarks>
	/// Full replace each run. The working tables are #temp tables on the remote (Misavia) connection.
	/// </remarks>
	internal class StockFifoDiffSync : BasePowerBiSync
	{
		/// <summary>
		/// Matches the key-level table that Sync writes last and whose row count it returns.
		/// </summary>
		public override string EntityName => "fact_stock_fifo";

		public StockFifoDiffSync( PowerBiSyncContext ctx, SyncStateManager stateManager ) : base( ctx, stateManager )
		{
		}

		/// <summary>
		/// Call order matters: every query after the first reads #e, #layer or #keydiff, which are
		/// session-scoped temp tables, so all must run on the one open source connection and after
		/// the build batch.
		/// </summary>
		public override int Sync()
		{
		// #e maps a NULL location, variant or instance to 0 so it can act as a partition and join
		// key, since equality never matches NULL. Kind 3 rows stay in #e for value totals but are
		// left out of the FIFO walk. running_fifo is receipts so far plus every issue of the whole
		// key, i.e. what survives of the receipts up to this row once all issues use up the oldest
		// first; fifo_layer_qty is this row's share of that. Example: +10, +5, −12 gives
		// running_fifo −2, 3, 3 and layer quantities −2, 3, 0, so only 3 units of the second
		// receipt carry FIFO value.
		string filterSql = $@"
				SELECT se.Id AS entry_id,
					se.OrganizationalUnitId AS ou,
					ISNULL(se.ProductLocation_Id, 0) AS location,
					se.Product_Id AS product,
					ISNULL(se.ProductVariant_Id, 0) AS variant,
					ISNULL(se.ProductInstance_Id, 0) AS instance,
					CAST(se.StockDate AS DATE) AS stock_date,
					sa.AppendixNo AS appendix_no,
					sa.MetadataRecordId AS metadata_record_id,
					CAST(se.Kind AS TINYINT) AS kind,
					se.Count AS cnt,
					se.CostPrice AS cost_price,
					CASE WHEN se.FinancialDate IS NULL THEN 0 ELSE 1 END AS is_booked
				INTO #e
				FROM {T("Inventory", "StockEntries")} se
				LEFT JOIN {T("Inventory", "StockAppendixes")} sa ON sa.Id = se.Appendix_Id
				WHERE 1 = 1
					{OuFilter( "se.OrganizationalUnitId" )};

				CREATE INDEX IX_e_key ON #e (ou, location, product, variant, instance, stock_date, entry_id);

				;WITH fifo_walk AS (
					SELECT e.entry_id, e.ou, e.location, e.product, e.variant, e.instance, e.cost_price, e.cnt, e.stock_date,
						SUM(CASE WHEN e.cnt >= 0 THEN e.cnt ELSE 0 END) OVER (
							PARTITION BY e.ou, e.location, e.product, e.variant, e.instance
							ORDER BY e.stock_date, e.entry_id ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW)
						+ SUM(CASE WHEN e.cnt < 0 THEN e.cnt ELSE 0 END) OVER (
							PARTITION BY e.ou, e.location, e.product, e.variant, e.instance
							ORDER BY e.stock_date, e.entry_id ROWS BETWEEN UNBOUNDED PRECEDING AND UNBOUNDED FOLLOWING) AS running_fifo,
						SUM(e.cnt) OVER (
							PARTITION BY e.ou, e.location, e.product, e.variant, e.instance
							ORDER BY e.stock_date, e.entry_id ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW) AS running_stock
					FROM #e e
					WHERE e.kind <> 3
				),
				fifo_layer AS (
					SELECT entry_id, ou, location, product, variant, instance, cost_price, cnt, stock_date, running_fifo, running_stock,
						running_fifo - IIF(
							LAG(running_fifo) OVER (PARTITION BY ou, location, product, variant, instance ORDER BY stock_date, entry_id) > 0,
							LAG(running_fifo) OVER (PARTITION BY ou, location, product, variant, instance ORDER BY stock_date, entry_id),
							0) AS fifo_layer_qty
					FROM fifo_walk
				)
				SELECT * INTO #layer FROM fifo_layer;
				CREATE INDEX IX_layer_entry ON #layer (entry_id);

				-- #e and #layer are aggregated SEPARATELY and joined on the KEY, not on entry_id. Joining them
				-- per entry meant an 8-million-row join (renvario) purely to produce a few thousand key
				-- rows. #layer is 1:1 with the kind <> 3 rows of #e, so every aggregate splits cleanly:
				--   stock_value / booked_value / stock_count  come from #e     (all kinds)
				--   fifo_value / min_running_stock            come from #layer (the LEFT JOIN's ELSE 0 and
				--                                            MIN's NULL-skipping made the kind = 3 rows inert)
				--   divergence_date was MAX over (running_stock < 0 OR cnt < 0). For a kind = 3 row l was NULL,
				--     so only cnt < 0 could fire; for the rest either could. That is exactly the later of the
				--     two per-side maxima, which is why it is recombined with a scalar MAX below (VALUES rather
				--     than GREATEST — the Misavia source runs SQL Server 2017).
				SELECT ea.ou, ea.location, ea.product, ea.variant, ea.instance,
					ea.stock_value,
					ea.booked_value,
					ea.stock_count,
					ISNULL(la.fifo_value, 0) AS fifo_value,
					la.min_running_stock,
					(SELECT MAX(d) FROM (VALUES (ea.neg_count_date), (la.neg_stock_date)) AS v(d)) AS divergence_date
				INTO #keydiff
				FROM (
					SELECT ou, location, product, variant, instance,
						SUM(cnt * cost_price) AS stock_value,
						SUM(CASE WHEN is_booked = 1 THEN cnt * cost_price ELSE 0 END) AS booked_value,
						SUM(cnt) AS stock_count,
						MAX(CASE WHEN cnt < 0 THEN stock_date END) AS neg_count_date
					FROM #e
					GROUP BY ou, location, product, variant, instance
				) ea
				LEFT JOIN (
					SELECT ou, location, product, variant, instance,
						SUM(CASE WHEN fifo_layer_qty > 0 AND cnt > 0 THEN cost_price * fifo_layer_qty ELSE 0 END) AS fifo_value,
						MIN(running_stock) AS min_running_stock,
						MAX(CASE WHEN running_stock < -0.0001 THEN stock_date END) AS neg_stock_date
					FROM #layer
					GROUP BY ou, location, product, variant, instance
				) la
					ON la.ou = ea.ou AND la.location = ea.location AND la.product = ea.product
					AND la.variant = ea.variant AND la.instance = ea.instance
				WHERE ABS(ea.stock_value - ISNULL(la.fifo_value, 0)) > 0.5;

				-- Small table; these make the EXISTS pruning of the product-level lookups an index seek.
				CREATE INDEX IX_keydiff_product ON #keydiff (product);
				CREATE INDEX IX_keydiff_key ON #keydiff (ou, product, variant, instance);";

		// Each reader's columns land in these tables by position, so each Build…Staging column
		// order must match the SELECT list of its query.
		DataTable dt = BuildKeyStaging();
		DataTable entryTable = BuildEntryStaging();
		DataTable dailyTable = BuildDailyStaging();
		Log( "Computing per-layer FIFO vs stock value (afstemning)..." );

		// Phase logs the time since its previous call and restarts the watch, so each log line
		// shows only the step just finished, including the warehouse writes after the source
		// connection closes.
		var sw = Stopwatch.StartNew();
		void Phase( string name ) { Log( $"  {name}: {sw.Elapsed.TotalSeconds:N1}s" ); sw.Restart(); }

		// Closing this connection drops #e, #layer, #keydiff and the daily batch's temp tables, so
		// everything that reads them stays inside this block.
		using ( SqlConnection remote = OpenSapera() )
		{
			Phase( "connect to Misavia" );
			// One batch both builds and indexes the temp tables; the indexes serve the key-ordered
			// window functions and the later joins and EXISTS lookups.
			using ( SqlCommand cmdF = new SqlCommand( filterSql, remote ) )
			{
				// Building the temp tables runs well past the 30s default.
				cmdF.CommandTimeout = 1800;
				// Afterwards #keydiff holds one row per key whose all-kinds stock value (sum of
				// count × cost price) and FIFO value differ by more than 0.5. A key with only kind
				// 3 entries has no #layer rows and counts FIFO as 0. divergence_date is the latest
				// day with a negative count or a running stock below −0.0001, and NULL if neither
				// occurred, because MAX skips NULLs.
				cmdF.ExecuteNonQuery();
			}
			Phase( "build temp tables (#e, #layer, #keydiff)" );

			// Divergent keys, classified by status so the page can filter on category.
			using SqlCommand cmdKey = new SqlCommand( @"
				SELECT k.ou,
					NULLIF(k.location, 0) AS stock_location_id,
					k.product,
					NULLIF(k.variant, 0) AS variant_id,
					NULLIF(k.instance, 0) AS instance_id,
					CAST(k.stock_value AS DECIMAL(28, 4)),
					CAST(k.fifo_value AS DECIMAL(28, 4)),
					CAST(k.booked_value AS DECIMAL(28, 4)),
					CAST(k.stock_count AS DECIMAL(28, 6)),
					CAST(k.stock_value - k.fifo_value AS DECIMAL(28, 4)) AS diff,
					CASE
						WHEN k.stock_count < -0.0001 THEN
							CASE WHEN pn.product_net >= -0.0001 THEN N'Lokations-ubalance' ELSE N'Negativt lager' END
						WHEN pi.has_instances = 1 THEN N'Serievare'
						ELSE N'Kostprisforskel'
					END AS status,
					k.divergence_date
				FROM #keydiff k
				LEFT JOIN (
					-- Only the keys that actually diverge need a product net. The EXISTS does NOT filter on
					-- location, so all of a divergent key's locations are still summed — which is the whole
					-- point of product_net.
					SELECT ou, product, variant, instance, SUM(cnt) AS product_net
					FROM #e e
					WHERE EXISTS (
						SELECT 1 FROM #keydiff k2
						WHERE k2.ou = e.ou AND k2.product = e.product AND k2.variant = e.variant AND k2.instance = e.instance)
					GROUP BY ou, product, variant, instance
				) pn ON pn.ou = k.ou AND pn.product = k.product AND pn.variant = k.variant AND pn.instance = k.instance
				-- 'Serievare': the product has serialised instances anywhere, so a positive-stock cost diff is
				-- likely the base→serialised-item conversion (the instance gets a cost that differs from the base
				-- FIFO), not benign purchase-cost drift. Kept AFTER the negative-stock checks so a short serial
				-- product still reads as Negativt lager / Lokations-ubalance.
				LEFT JOIN (
					-- Same pruning: grouping every stock entry by product to answer a yes/no question for a few
					-- thousand products was a full scan for nothing.
					SELECT product, MAX(CASE WHEN instance > 0 THEN 1 ELSE 0 END) AS has_instances
					FROM #e e
					WHERE EXISTS (SELECT 1 FROM #keydiff k2 WHERE k2.product = e.product)
					GROUP BY product
				) pi ON pi.product = k.product", remote );
			// Status is tested in this order: a key whose own count is below −0.0001 is
			// 'Lokations-ubalance' if the same org unit, product, variant and instance nets to at
			// least −0.0001 over all its locations, else 'Negativt lager'. Otherwise it is
			// 'Serievare' if any #e entry of the product has an instance, else 'Kostprisforskel'.
			// Example: −3 at one location and +5 at another gives product_net 2, so
			// Lokations-ubalance. The 0 sentinels are turned back into NULL.
			cmdKey.CommandTimeout = 1800;
			using ( SqlDataReader reader = cmdKey.ExecuteReader() ) LoadByOrdinal( dt, reader );
			Phase( $"read {dt.Rows.Count} divergent keys" );

			using SqlCommand cmdE = new SqlCommand( @"
				SELECT e.entry_id,
					e.ou,
					NULLIF(e.location, 0) AS stock_location_id,
					e.product,
					NULLIF(e.variant, 0) AS variant_id,
					NULLIF(e.instance, 0) AS instance_id,
					e.stock_date,
					e.appendix_no,
					e.metadata_record_id,
					e.kind,
					CAST(e.cnt AS DECIMAL(28, 6)) AS count,
					CAST(e.cost_price AS DECIMAL(28, 6)) AS cost_price,
					CAST(e.cnt * e.cost_price AS DECIMAL(28, 4)) AS row_value,
					CAST(l.running_stock AS DECIMAL(28, 6)) AS running_stock,
					CAST(l.running_fifo AS DECIMAL(28, 6)) AS running_fifo,
					CAST(CASE WHEN l.fifo_layer_qty > 0 AND l.cnt > 0 THEN l.fifo_layer_qty ELSE 0 END AS DECIMAL(28, 6)) AS fifo_layer_qty,
					CAST(CASE WHEN l.fifo_layer_qty > 0 AND l.cnt > 0 THEN l.cost_price * l.fifo_layer_qty ELSE 0 END AS DECIMAL(28, 4)) AS fifo_layer_value,
					CAST(CASE WHEN l.running_stock < -0.0001 THEN 1 ELSE 0 END AS BIT) AS is_negative_stock
				FROM #e e
				INNER JOIN #keydiff k
					ON k.ou = e.ou AND k.location = e.location AND k.product = e.product
					AND k.variant = e.variant AND k.instance = e.instance
				LEFT JOIN #layer l ON l.entry_id = e.entry_id
				ORDER BY e.ou, e.location, e.product, e.variant, e.instance, e.stock_date, e.entry_id", remote );
			// Drill rows are every #e entry of a divergent key. The LEFT JOIN leaves kind 3
			// entries with NULL running values, which the CASE expressions turn into a zero layer
			// and is_negative_stock 0. The ORDER BY is the FIFO walk's order, so reading rows in
			// sequence follows the walk.
			cmdE.CommandTimeout = 1800;
			using ( SqlDataReader reader = cmdE.ExecuteReader() ) LoadByOrdinal( entryTable, reader );
			Phase( $"read {entryTable.Rows.Count} drill entries" );

			// fact_stock_fifo_daily: the days on which a key's FIFO-vs-book diff moved, with its delta against
			// the previous snapshot. The walk runs over the materialised #e, and
			// the diff delta is an explicit aggregate + window pair.
			using SqlCommand cmdDaily = new SqlCommand( @"
					SELECT k.ou, k.location, k.product, k.variant, k.instance,
						CASE
							WHEN k.stock_count < -0.0001 THEN CASE WHEN pn.product_net >= -0.0001 THEN N'Lokations-ubalance' ELSE N'Negativt lager' END
							WHEN pi.has_instances = 1 THEN N'Serievare'
							ELSE N'Kostprisforskel' END AS status
					INTO #keystat
					FROM #keydiff k
					LEFT JOIN (
						SELECT ou, product, variant, instance, SUM(cnt) AS product_net
						FROM #e e
						WHERE EXISTS (
							SELECT 1 FROM #keydiff k2
							WHERE k2.ou = e.ou AND k2.product = e.product AND k2.variant = e.variant AND k2.instance = e.instance)
						GROUP BY ou, product, variant, instance
					) pn ON pn.ou = k.ou AND pn.product = k.product AND pn.variant = k.variant AND pn.instance = k.instance
					LEFT JOIN (
						SELECT product, MAX(CASE WHEN instance > 0 THEN 1 ELSE 0 END) AS has_instances
						FROM #e e
						WHERE EXISTS (SELECT 1 FROM #keydiff k2 WHERE k2.product = e.product)
						GROUP BY product
					) pi ON pi.product = k.product;

					SELECT e.ou, e.location, e.product, e.variant, e.instance,
						e.stock_date AS d, e.entry_id AS id, e.cnt, e.cost_price AS cost, e.kind
					INTO #de
					FROM #e e
					INNER JOIN #keydiff k ON k.ou = e.ou AND k.location = e.location AND k.product = e.product
						AND k.variant = e.variant AND k.instance = e.instance;
					CREATE CLUSTERED INDEX IX_de ON #de (ou, location, product, variant, instance, d, id);

					SELECT ou, location, product, variant, instance, cnt, cost,
						ISNULL(SUM(cnt) OVER (PARTITION BY ou, location, product, variant, instance
							ORDER BY d, id ROWS BETWEEN UNBOUNDED PRECEDING AND 1 PRECEDING), 0) AS r_before,
						ISNULL(SUM(cnt * cost) OVER (PARTITION BY ou, location, product, variant, instance
							ORDER BY d, id ROWS BETWEEN UNBOUNDED PRECEDING AND 1 PRECEDING), 0) AS cost_before
					INTO #rcpt
					FROM #de
					WHERE cnt > 0 AND kind <> 3;
					CREATE CLUSTERED INDEX IX_rcpt ON #rcpt (ou, location, product, variant, instance, r_before);

					;WITH e_run AS (
						SELECT ou, location, product, variant, instance, d,
							SUM(cnt * cost) OVER (PARTITION BY ou, location, product, variant, instance
								ORDER BY d, id ROWS UNBOUNDED PRECEDING) AS booked_run,
							SUM(CASE WHEN cnt < 0 AND kind <> 3 THEN -cnt ELSE 0 END) OVER (PARTITION BY ou, location, product, variant, instance
								ORDER BY d, id ROWS UNBOUNDED PRECEDING) AS issued_run,
							SUM(CASE WHEN cnt > 0 AND kind <> 3 THEN cnt ELSE 0 END) OVER (PARTITION BY ou, location, product, variant, instance
								ORDER BY d, id ROWS UNBOUNDED PRECEDING) AS received_run,
							SUM(CASE WHEN cnt > 0 AND kind <> 3 THEN cnt * cost ELSE 0 END) OVER (PARTITION BY ou, location, product, variant, instance
								ORDER BY d, id ROWS UNBOUNDED PRECEDING) AS received_cost_run,
							ROW_NUMBER() OVER (PARTITION BY ou, location, product, variant, instance, d ORDER BY id DESC) AS rn
						FROM #de
					),
					asof AS (
						SELECT ou, location, product, variant, instance, d, booked_run AS booked, received_cost_run,
							CASE WHEN issued_run < received_run THEN issued_run ELSE received_run END AS consumed
						FROM e_run WHERE rn = 1
					),
					fifo AS (
						SELECT a.ou, a.location, a.product, a.variant, a.instance, a.d, a.booked,
							a.received_cost_run - ISNULL(c.consumed_cost, 0) AS fifo
						FROM asof a
						OUTER APPLY (
							SELECT TOP (1) r.cost_before + r.cost * (a.consumed - r.r_before) AS consumed_cost
							FROM #rcpt r
							WHERE r.ou = a.ou AND r.location = a.location AND r.product = a.product
								AND r.variant = a.variant AND r.instance = a.instance AND r.r_before < a.consumed
							ORDER BY r.r_before DESC
						) c
					),
					daily AS (
						SELECT ou, location, product, variant, instance, d, booked, fifo, booked - fifo AS diff,
							(booked - fifo) - LAG(booked - fifo) OVER (
								PARTITION BY ou, location, product, variant, instance ORDER BY d) AS diff_delta
						FROM fifo
					)
					SELECT dl.ou, NULLIF(dl.location, 0) AS stock_location_id, dl.product,
						NULLIF(dl.variant, 0) AS variant_id, NULLIF(dl.instance, 0) AS instance_id, dl.d AS snapshot_date,
						CAST(dl.booked AS DECIMAL(28, 4)) AS booked_value,
						CAST(dl.fifo AS DECIMAL(28, 4)) AS fifo_value,
						CAST(dl.diff AS DECIMAL(28, 4)) AS diff,
						CAST(ISNULL(dl.diff_delta, dl.diff) AS DECIMAL(28, 4)) AS diff_delta,
						ks.status
					FROM daily dl
					INNER JOIN #keystat ks ON ks.ou = dl.ou AND ks.location = dl.location AND ks.product = dl.product
						AND ks.variant = dl.variant AND ks.instance = dl.instance
					WHERE ABS(ISNULL(dl.diff_delta, dl.diff)) > 0.005;", remote );
			// The batch recomputes each key's status into #keystat, copies the divergent keys'
			// entries into #de and lists receipts (positive count, kind not 3) in #rcpt with the
			// quantity and cost received before each. For each day with entries, the day's last
			// row gives booked (all-kinds count × cost) and consumed = min(issued, received). FIFO
			// is received cost minus the cost of the first consumed units, priced from the last
			// receipt whose r_before is below consumed; with nothing consumed no receipt qualifies
			// and that cost is 0.
			cmdDaily.CommandTimeout = 1800;
			// Example: receipts of 10 at 2 and 5 at 3 with 12 consumed pick the second receipt
			// (r_before 10), so consumed cost is 20 + 3 × 2 = 26 and FIFO is 35 − 26 = 9. diff is
			// booked − FIFO. On a key's first day there is no previous diff, so the diff itself
			// serves as the delta. Only days whose delta exceeds 0.005 in absolute value are kept.
			using ( SqlDataReader reader = cmdDaily.ExecuteReader() ) LoadByOrdinal( dailyTable, reader );
			Phase( $"read {dailyTable.Rows.Count} daily shifts" );
		}

		Log( $"{dt.Rows.Count} divergent keys, {entryTable.Rows.Count} drill entries, {dailyTable.Rows.Count} daily shifts — replacing..." );
		using SqlConnection azure = OpenAzureSql();
		Phase( "connect to DW" );
		// The drill and daily tables are written before fact_stock_fifo, and only the key table's
		// row count is returned.
		BulkReplace( azure, entryTable, "fact_stock_fifo_entries" );
		Phase( "write fact_stock_fifo_entries" );
		BulkReplace( azure, dailyTable, "fact_stock_fifo_daily" );
		Phase( "write fact_stock_fifo_daily" );
		int n = BulkReplace( azure, dt, "fact_stock_fifo" );
		Phase( "write fact_stock_fifo" );
		return n;
		}

		/// <summary>
		/// Twelve columns in the key query's SELECT order; location, variant and instance are NULL
		/// where the source key used 0.
		/// </summary>
		private static DataTable BuildKeyStaging()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add( "ou_id", typeof( int ) );
			dt.Columns.Add( "stock_location_id", typeof( int ) );
			dt.Columns.Add( "product_id", typeof( int ) );
			dt.Columns.Add( "variant_id", typeof( int ) );
			dt.Columns.Add( "instance_id", typeof( int ) );
			dt.Columns.Add( "stock_value", typeof( decimal ) );
			dt.Columns.Add( "fifo_value", typeof( decimal ) );
			dt.Columns.Add( "booked_value", typeof( decimal ) );
			dt.Columns.Add( "stock_count", typeof( decimal ) );
			dt.Columns.Add( "diff", typeof( decimal ) );
			dt.Columns.Add( "status", typeof( string ) );
			dt.Columns.Add( "divergence_date", typeof( DateTime ) );
			return dt;
		}

		/// <summary>
		/// Eleven columns in the daily query's order, one row per key and day on which the diff
		/// moved.
		/// </summary>
		private static DataTable BuildDailyStaging()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add( "ou_id", typeof( int ) );
			dt.Columns.Add( "stock_location_id", typeof( int ) );
			dt.Columns.Add( "product_id", typeof( int ) );
			dt.Columns.Add( "variant_id", typeof( int ) );
			dt.Columns.Add( "instance_id", typeof( int ) );
			dt.Columns.Add( "snapshot_date", typeof( DateTime ) );
			dt.Columns.Add( "booked_value", typeof( decimal ) );
			dt.Columns.Add( "fifo_value", typeof( decimal ) );
			dt.Columns.Add( "diff", typeof( decimal ) );
			dt.Columns.Add( "diff_delta", typeof( decimal ) );
			dt.Columns.Add( "status", typeof( string ) );
			return dt;
		}

		/// <summary>
		/// Eighteen columns in the drill query's order; kind is a byte because the source casts it
		/// to TINYINT.
		/// </summary>
		private static DataTable BuildEntryStaging()
		{
			DataTable dt = new DataTable();
			dt.Columns.Add( "entry_id", typeof( int ) );
			dt.Columns.Add( "ou_id", typeof( int ) );
			dt.Columns.Add( "stock_location_id", typeof( int ) );
			dt.Columns.Add( "product_id", typeof( int ) );
			dt.Columns.Add( "variant_id", typeof( int ) );
			dt.Columns.Add( "instance_id", typeof( int ) );
			dt.Columns.Add( "stock_date", typeof( DateTime ) );
			dt.Columns.Add( "stock_appendix_no", typeof( int ) );
			dt.Columns.Add( "metadata_record_id", typeof( int ) );
			dt.Columns.Add( "kind", typeof( byte ) );
			dt.Columns.Add( "count", typeof( decimal ) );
			dt.Columns.Add( "cost_price", typeof( decimal ) );
			dt.Columns.Add( "row_value", typeof( decimal ) );
			dt.Columns.Add( "running_stock", typeof( decimal ) );
			dt.Columns.Add( "running_fifo", typeof( decimal ) );
			dt.Columns.Add( "fifo_layer_qty", typeof( decimal ) );
			dt.Columns.Add( "fifo_layer_value", typeof( decimal ) );
			dt.Columns.Add( "is_negative_stock", typeof( bool ) );
			return dt;
		}
	}
}
