/*
 * Copies stock entries from Sapera into the Azure SQL table fact_stock_entries, and picks its path
 * from the last-sync time that StateManager holds. On a first run it either streams every entry in
 * monthly CreatedAt windows, or, when a cutoff is set, first folds everything before the cutoff
 * into negative-id opening-balance rows and then streams detail rows from the cutoff on. Later
 * runs upsert the rows updated since the last sync and delete the ids that the deleted-entries
 * table reports. Each run then calls two one-time backfills, each guarded by its own state key.
 * Every path fills the 36-column table from BuildSchema, whose column order the query and the
 * primo rows follow.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync
{
	/// <summary>
	/// Stock entries (StockEntries).
	/// </summary>
	internal class StockEntriesSync : BasePowerBiSync
	{
		/// <summary>
		/// Key for StateManager's last-sync time; the methods below write to the table of the same
		/// name as a literal.
		/// </summary>
		public override string EntityName => "fact_stock_entries";

		public StockEntriesSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
			: base(ctx, stateManager) { }

		/// <summary>
		/// Determines the earliest stock entry by querying the database directly.
		/// Returns that date minus three months, rounded down to the first of the month.
		/// Falls back to one year ago if no entries exist.
		/// </summary>
		private DateTimeOffset GetStartDate()
		{
			Log($"  Detecting earliest stock entry...");

			// WHERE 1=1 gives the OuFilter fragment a clause to attach to, whether or not it adds
			// a condition.
			string sql = $@"
			SELECT MIN(se.CreatedAt)
			FROM {T("Inventory", "StockEntries")} se
			WHERE 1=1 {OuFilter("se.OrganizationalUnitId")}";

			using var conn = OpenSapera();
			using var cmd = new SqlCommand(sql, conn);
			cmd.CommandTimeout = 120;

			// With no matching rows, MIN yields DBNull, which matches neither pattern, so the date
			// falls back to one year before now; a plain DateTime result is read as UTC.
			object? result = cmd.ExecuteScalar();
			DateTimeOffset earliest = result is DateTimeOffset dto
				? dto
				: result is DateTime dt
					? new DateTimeOffset(dt, TimeSpan.Zero)
					: DateTimeOffset.UtcNow.AddYears(-1);

			// Go back three more months than the earliest entry.
			DateTimeOffset start = earliest.AddMonths(-3);
			// Example: earliest 2021-05-17 gives 2021-02-17, which becomes 2021-02-01 00:00
			// +00:00.
			start = new DateTimeOffset(start.Year, start.Month, 1, 0, 0, 0, TimeSpan.Zero);

			Log($"  Earliest entry: {earliest:yyyy-MM} — starting chunks from {start:yyyy-MM}.");
			return start;
		}

		/// <summary>
		/// Returns the number of rows written, plus deleted rows on incremental runs.
		/// </summary>
		public override int Sync()
		{
			DateTimeOffset lastSync = StateManager.GetLastSyncAt(EntityName);
			DateTimeOffset? cutoff = Ctx.CutoffDate;
			int total = 0;

			// MinValue means no sync has been recorded for this entity, so a full load is needed.
			if (lastSync == DateTimeOffset.MinValue)
			{
				if (cutoff.HasValue)
				{
					Log($"Stock entries — full sync with cutoff {cutoff.Value:yyyy-MM-dd} (primo + detail)...");
					// Primo covers StockDate before the cutoff and the chunks pass the cutoff as a
					// StockDate filter, so the two parts don't overlap.
					int primo = SyncPrimo(cutoff.Value);
					Log($"  Syncing detailed entries from {cutoff.Value:yyyy-MM-dd} onwards...");
					total = primo + SyncInChunks(cutoff.Value);
				}
				else
				{
					Log($"Stock entries — full sync, streaming in monthly chunks...");
					total = SyncInChunks(null);
				}
			}
			else
			{
				// Incremental run: the upsert comes first and the deletes follow, so an entry that
				// was updated and then deleted ends up removed.
				total = SyncStockEntriesAddedAfterLastSync(lastSync, cutoff);
				List<int> deletedStockEntryIds = GetDeletedStockEntryIds(lastSync);
				if (deletedStockEntryIds.Count > 0)
				{
					Log($"Ensuring {deletedStockEntryIds.Count} removed stock entries are deleted from PowerBi...");
					total += DeleteInAzureByIds("fact_stock_entries", "id", deletedStockEntryIds);
				}
			}

			// The cutoff goes into the SQL as a yyyy-MM-dd literal, not a parameter, because the
			// backfill queries take no parameters.
			string cutoffClause = cutoff.HasValue ? $"AND se.StockDate >= '{cutoff.Value:yyyy-MM-dd}'" : "";
			// Passes a state key, a query for entries with an override set, the target table and
			// whether this run was a full load.
			BackfillEntryOverridesOnce(
				"fact_stock_entries_override_backfill",
				$@"SELECT se.Id, se.IncludeInRevenueOverride, se.IncludeInDbOverride
				FROM {T("Inventory", "StockEntries")} se
				WHERE (se.IncludeInRevenueOverride IS NOT NULL OR se.IncludeInDbOverride IS NOT NULL)
				{cutoffClause}
				{OuFilter("se.OrganizationalUnitId")}",
				"fact_stock_entries",
				lastSync == DateTimeOffset.MinValue);

			BackfillDraftPurchaseOnce(cutoffClause, lastSync == DateTimeOffset.MinValue);

			return total;
		}

		/// <summary>
		/// One-time flag repair: marks stock entries booked through a stock draft
		/// without an opposite entry in the same appendix as purchases.
		/// </summary>
		private void BackfillDraftPurchaseOnce(string cutoffClause, bool isFullSync)
		{
			// Stored as a sync time only to record that the backfill has run; any later value
			// skips it for good.
			const string stateKey = "fact_stock_entries_draft_purchase_backfill";
			if (StateManager.GetLastSyncAt(stateKey) > DateTimeOffset.MinValue)
				return;

			// A full load already wrote is_draft_purchase through SelectColumns, so the repair is
			// skipped, but the flag below is still set.
			if (!isFullSync)
			{
				Log("Backfilling purchases booked through stock drafts on fact_stock_entries (one-time)...");
				DataTable ids = new DataTable();
				ids.Columns.Add("id", typeof(int));

				// FromClause is needed because DraftPurchaseSql reads the sd join.
				string sql = $@"
				SELECT se.Id
				{FromClause}
				WHERE {DraftPurchaseSql} = 1
				{cutoffClause}
				{OuFilter("se.OrganizationalUnitId")}";

				using (SqlConnection conn = OpenSapera())
				using (SqlCommand cmd = new SqlCommand(sql, conn))
				{
					cmd.CommandTimeout = 600;
					using SqlDataReader reader = cmd.ExecuteReader();
					LoadByOrdinal(ids, reader);
				}

				if (ids.Rows.Count > 0)
				{
					using SqlConnection azure = OpenAzureSql();
					// A # temp table exists only on the connection that made it, so the bulk copy,
					// update and drop must all use this one azure connection.
					Execute(azure, "CREATE TABLE #staging_draft_purchase (id INT NOT NULL PRIMARY KEY)");
					using (SqlBulkCopy bulk = new SqlBulkCopy(azure))
					{
						bulk.DestinationTableName = "#staging_draft_purchase";
						bulk.BulkCopyTimeout = 600;
						bulk.ColumnMappings.Add("id", "id");
						bulk.WriteToServer(ids);
					}

					// Only sets the flag to 1; rows already marked stay as they are.
					Execute(azure, "UPDATE f SET f.is_draft_purchase = 1 FROM fact_stock_entries f JOIN #staging_draft_purchase t ON t.id = f.id");
					Execute(azure, "DROP TABLE IF EXISTS #staging_draft_purchase");
				}

				Log($"  {ids.Rows.Count} entries purchased through a stock draft.");
			}

			// Set even when no rows matched, so the backfill never runs again.
			StateManager.SetLastSyncAt(stateKey, DateTimeOffset.UtcNow);
		}

		/// <summary>
		/// Streams the rows changed since lastSync straight into an upsert keyed on id.
		/// </summary>
		private int SyncStockEntriesAddedAfterLastSync(DateTimeOffset lastSync, DateTimeOffset? cutoff)
		{
			Log($"Querying stock entries (since {lastSync:yyyy-MM-dd HH:mm})...");
			using SqlConnection conn = OpenSapera();
			using SqlCommand cmd = new SqlCommand(BuildSqlDelta(cutoff), conn);
			// The UpdatedAt >= @lastSync test is inclusive, so a row stamped exactly at lastSync
			// is sent again, which the id-keyed upsert absorbs.
			cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
			if (cutoff.HasValue)
				cmd.Parameters.Add("@cutoff", SqlDbType.DateTimeOffset).Value = cutoff.Value;
			cmd.CommandTimeout = 600;

			using SqlDataReader reader = cmd.ExecuteReader();
			// Returns before opening an Azure connection when nothing changed.
			if (!reader.HasRows)
			{
				Log("No new stock entries.");
				return 0;
			}

			using SqlConnection azure = OpenAzureSql();
			// The Sapera reader stays open while the upsert consumes it, so both connections are
			// live at once.
			int count = BulkUpsertFromReader(azure, reader, BuildSchema(), "fact_stock_entries", "id");
			Log($"Upserted {count} stock entries.");
			return count;
		}

		/// <summary>
		/// Lists the ids that the deleted-entries table recorded after lastSync, scoped by
		/// OuFilter.
		/// </summary>
		private List<int> GetDeletedStockEntryIds(DateTimeOffset lastSync)
		{
			string sql = $@"
			SELECT deletedStockEntries.StockEntryId
			FROM {T("Inventory", "DeletedStockEntries")} deletedStockEntries
			WHERE deletedStockEntries.CreatedInfo_ModifiedAt > @lastSync
			{OuFilter("deletedStockEntries.OrganizationalUnitId")}";

			List<int> ids = new List<int>();
			using SqlConnection conn = OpenSapera();
			using SqlCommand cmd = new SqlCommand(sql, conn);
			cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
			cmd.CommandTimeout = 120;

			using SqlDataReader reader = cmd.ExecuteReader();
			while (reader.Read())
				ids.Add(reader.GetInt32(0));
			return ids;
		}

		/// <summary>
		/// Reloads specific stock entries directly from Sapera.
		/// </summary>
		internal int ResyncByIds(IReadOnlyCollection<int> stockEntryIds)
		{
			if (stockEntryIds.Count == 0)
				return 0;

			// Removes duplicates but keeps the first-seen order.
			List<int> uniqueIds = new List<int>();
			HashSet<int> seen = new HashSet<int>();
			foreach (int id in stockEntryIds)
				if (seen.Add(id))
					uniqueIds.Add(id);

			// Entries dated before the cutoff are not reloaded, matching the range that the full
			// sync keeps.
			string cutoffClause = Ctx.CutoffDate.HasValue
				? $"AND se.StockDate >= '{Ctx.CutoffDate.Value:yyyy-MM-dd}'"
				: "";
			int total = 0;

			using SqlConnection azure = OpenAzureSql();
			// Batches of 2000 ids; for example, 4500 ids give batches of 2000, 2000 and 500.
			for (int i = 0; i < uniqueIds.Count; i += 2000)
			{
				List<int> batch = uniqueIds.GetRange(i, Math.Min(2000, uniqueIds.Count - i));
				DataTable schema = BuildSchema();
				// The ids are ints, so inlining them in the IN list puts only digits and commas
				// into the SQL.
				string sql = $@"
				SELECT {SelectColumns}
				{FromClause}
				WHERE se.Id IN ({string.Join(",", batch)})
				{cutoffClause}
				{OuFilter("se.OrganizationalUnitId")}";

				using SqlConnection conn = OpenSapera();
				using SqlCommand cmd = new SqlCommand(sql, conn);
				cmd.CommandTimeout = 600;
				using SqlDataReader reader = cmd.ExecuteReader();
				LoadByOrdinal(schema, reader);
				// Ids that no longer match in Sapera give no row, so nothing is upserted or
				// removed for them.
				if (schema.Rows.Count > 0)
					total += BulkUpsert(azure, schema, "fact_stock_entries", "id");
			}
			return total;
		}

		/// <summary>
		/// Collapses all entries before the cutoff into one opening-balance row per OU, product,
		/// variant, instance and location, and returns the rows written.
		/// </summary>
		private int SyncPrimo(DateTimeOffset cutoff)
		{
			Log($"  Aggregating primo opening-balance rows (StockDate < {cutoff:yyyy-MM-dd})...");

			// HAVING drops groups whose count and cost both sum to zero, since they would add
			// nothing to the balance.
			string sql = $@"
			SELECT
				se.OrganizationalUnitId,
				se.Product_Id,
				se.ProductVariant_Id,
				se.ProductInstance_Id,
				se.ProductLocation_Id,
				SUM(se.Count)           AS [count],
				SUM(se.Count * se.CostPrice) AS cost_amount,
				SUM(se.SalesAmount)     AS sales_amount,
				SUM(se.DiscountAmount)  AS discount_amount
			FROM {T("Inventory", "StockEntries")} se
			WHERE se.StockDate < @cutoff
			{OuFilter("se.OrganizationalUnitId")}
			GROUP BY
				se.OrganizationalUnitId, se.Product_Id, se.ProductVariant_Id,
				se.ProductInstance_Id, se.ProductLocation_Id
			HAVING SUM(se.Count) <> 0 OR SUM(se.Count * se.CostPrice) <> 0";

			var schema = BuildSchema();

			// The primo rows are dated the day before the cutoff date, so they sit just before the
			// first detail row.
			DateTime day   = cutoff.Date.AddDays(-1);
			DateTimeOffset now = DateTimeOffset.UtcNow;
			// Synthetic ids run -1, -2, …, which lets the delete below find every primo row by id
			// < 0.
			int syntheticId = 0;

			using (var conn = OpenSapera())
			using (var cmd = new SqlCommand(sql, conn))
			{
				cmd.Parameters.Add("@cutoff", SqlDbType.DateTimeOffset).Value = cutoff;
				cmd.CommandTimeout = 600;

				using var reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					syntheticId--;

					int    ouId       = reader.GetInt32(0);
					int    productId  = reader.GetInt32(1);
					object variantId  = reader.IsDBNull(2) ? DBNull.Value : (object)reader.GetInt32(2);
					object instanceId = reader.IsDBNull(3) ? DBNull.Value : (object)reader.GetInt32(3);
					object locationId = reader.IsDBNull(4) ? DBNull.Value : (object)reader.GetInt32(4);
					decimal count         = reader.GetDecimal(5);
					decimal costAmount    = reader.GetDecimal(6);
					decimal salesAmount   = reader.GetDecimal(7);
					decimal discAmount    = reader.GetDecimal(8);

					// Unit prices come from the totals: count 4 and cost 100 give 25; a zero
					// count, which HAVING still allows when cost is nonzero, gives 0.
					decimal costPriceUnit  = count != 0 ? costAmount  / count : 0m;
					decimal salesPriceUnit = count != 0 ? salesAmount / count : 0m;

				// Positional Add follows BuildSchema's order; the six trailing columns from
				// stock_appendix_no on are not passed and stay DBNull.
				schema.Rows.Add(
					syntheticId, day, day, ouId, productId, variantId, instanceId,
					(byte)0, count, 0m, costPriceUnit, salesPriceUnit,
					costAmount, salesAmount,
					DBNull.Value, DBNull.Value, DBNull.Value,  // actor/source IDs
					"Primo", DBNull.Value,                      // source type/id
					0m, discAmount, DBNull.Value,               // discount/vat
					now, now,                                   // created/updated at
					DBNull.Value, DBNull.Value,                 // metadata record
					locationId,                                 // stock_location_id
					DBNull.Value, DBNull.Value,                 // operator / original operator
					false);                                     // is_instance_purchase
				}
			}

			if (schema.Rows.Count == 0)
			{
				Log("  No stock entries before cutoff — no primo rows needed.");
				return 0;
			}

			Log($"  {schema.Rows.Count:N0} primo groups — replacing existing primo rows...");

			using (var azure = OpenAzureSql())
			{
				// GROUP BY order is not fixed, so an id can point to a different group on each
				// run; clearing every negative id first stops stale groups from lingering.
				Execute(azure, "DELETE FROM fact_stock_entries WHERE id < 0");

				int count = BulkUpsert(azure, schema, "fact_stock_entries", "id");
				Log($"  Primo rows written: {count:N0}");
				return count;
			}
		}

		private int SyncInChunks(DateTimeOffset? cutoff)
		{
			int total = 0;
			// Chunks always start before the earliest entry, because an entry created before the
			// cutoff can still have a stock date on or after it; the cutoff filters on StockDate.
			DateTimeOffset current = GetStartDate();
			// The end is set one day ahead so that entries created today fall inside the last
			// window.
			DateTimeOffset end = DateTimeOffset.UtcNow.AddDays(1);

			// Example: a start of 2021-02-01 gives windows [Feb 1, Mar 1), [Mar 1, Apr 1) and so
			// on, until a window start reaches the end.
			while (current < end)
			{
				DateTimeOffset chunkEnd = current.AddMonths(1);
				// Logs the year once, when a January window begins.
				if (current.Month == 1) Log($"  {current.Year}...");

				// A new table for each month keeps memory to one window's rows.
				DataTable schema = BuildSchema();

				using (SqlConnection conn = OpenSapera())
				using (SqlCommand cmd = new SqlCommand(BuildSqlChunk(cutoff), conn))
				{
					cmd.Parameters.Add("@from", SqlDbType.DateTimeOffset).Value = current;
					cmd.Parameters.Add("@to",   SqlDbType.DateTimeOffset).Value = chunkEnd;
					if (cutoff.HasValue)
						cmd.Parameters.Add("@cutoff", SqlDbType.DateTimeOffset).Value = cutoff.Value;
					cmd.CommandTimeout = 600;

					using SqlDataReader reader = cmd.ExecuteReader();
					LoadByOrdinal(schema, reader);
				}

				if (schema.Rows.Count > 0)
				{
					using SqlConnection azure = OpenAzureSql();
					int count = BulkUpsert(azure, schema, "fact_stock_entries", "id");
					total += count;
					Log($"    stock-entries {current:yyyy-MM}: {count} rows (total: {total:N0})");
				}

				current = chunkEnd;
			}

			return total;
		}

		/// <summary>
		/// The 36 columns, in the order that SelectColumns and SyncPrimo's Rows.Add fill them;
		/// unset nullable columns hold DBNull.
		/// </summary>
		private static DataTable BuildSchema()
		{
			var t = new DataTable();
			t.Columns.Add("id",                         typeof(int));
			t.Columns.Add("stock_date",                 typeof(DateTime));
			t.Columns.Add("financial_date",             typeof(DateTime));
			t.Columns.Add("ou_id",                      typeof(int));
			t.Columns.Add("product_id",                 typeof(int));
			t.Columns.Add("variant_id",                 typeof(int));
			t.Columns.Add("instance_id",                typeof(int));
			t.Columns.Add("kind",                       typeof(byte));
			t.Columns.Add("count",                      typeof(decimal));
			t.Columns.Add("reserved_count",             typeof(decimal));
			t.Columns.Add("cost_price",                 typeof(decimal));
			t.Columns.Add("sales_price",                typeof(decimal));
			t.Columns.Add("cost_amount",                typeof(decimal));
			t.Columns.Add("sales_amount",               typeof(decimal));
			t.Columns.Add("customer_actor_id",          typeof(int));
			t.Columns.Add("supplier_actor_id",          typeof(int));
			t.Columns.Add("source_ou_id",               typeof(int));
			t.Columns.Add("source_type",                typeof(string));
			t.Columns.Add("source_id",                  typeof(int));
			t.Columns.Add("discount_per_unit",          typeof(decimal));
			t.Columns.Add("discount_amount",            typeof(decimal));
			t.Columns.Add("vat_rate",                   typeof(decimal));
			t.Columns.Add("created_at",                 typeof(DateTimeOffset));
			t.Columns.Add("updated_at",                 typeof(DateTimeOffset));
			t.Columns.Add("metadata_record_id",         typeof(int));
			t.Columns.Add("metadata_record_name",       typeof(string));
			t.Columns.Add("stock_location_id",          typeof(int));
			t.Columns.Add("operator_id",                typeof(int));
			t.Columns.Add("original_operator_id",       typeof(int));
			t.Columns.Add("is_instance_purchase",       typeof(bool));
			t.Columns.Add("stock_appendix_no",          typeof(int));
			t.Columns.Add("settled_entry_id",           typeof(int));
			t.Columns.Add("effective_date",             typeof(DateTime));
			t.Columns.Add("include_in_revenue_override", typeof(bool));
			t.Columns.Add("include_in_db_override",      typeof(bool));
			t.Columns.Add("is_draft_purchase",          typeof(bool));
			return t;
		}

		/// <summary>
		/// Gives one expression for each BuildSchema column, in the same order; ReservedCount is
		/// negated into reserved_count.
		/// </summary>
		private string SelectColumns => $@"
		se.Id,
		{ServerDate("se.StockDate")},
		{ServerDate("se.FinancialDate")},
		se.OrganizationalUnitId,
		se.Product_Id,
		se.ProductVariant_Id,
		se.ProductInstance_Id,
		CAST(se.Kind AS TINYINT),
		se.Count,
		-se.ReservedCount,
		se.CostPrice,
		se.SalesPrice,
		se.CostAmount,
		se.SalesAmount,
		se.CustomerActorId,
		se.SupplierActorId,
		se.SourceOrganizationalUnitId,
		se.ExternalReference_SourceType,
		se.ExternalReference_SourceId,
		se.DiscountPerUnit,
		se.DiscountAmount,
		se.SalesPriceVatRate,
		se.CreatedAt,
		se.UpdatedAt,
		sa.MetadataRecordId,
		smr.DisplayName,
		se.ProductLocation_Id,
		se.OperatorId,
		se.OriginalOperatorId,
		se.IsInstancePurchase,
		sa.AppendixNo,
		se.SettledEntryId,
		{ServerDate("se.EffectiveDate")},
		se.IncludeInRevenueOverride,
		se.IncludeInDbOverride,
		{DraftPurchaseSql}";

		/// <summary>
		/// Gives 1 when the draft's Kind is 2, the entry has no external source type and a nonzero
		/// count, and no entry in the same appendix has the opposite sign. For example, an appendix
		/// with +5 and -5 marks neither entry, while one with only +5 marks it. Opposites with a
		/// zero count never match.
		/// </summary>
		private string DraftPurchaseSql => $@"
		CAST(CASE WHEN sd.Kind = 2 AND se.ExternalReference_SourceType IS NULL AND se.Count <> 0
			AND NOT EXISTS (
				SELECT 1 FROM {T("Inventory", "StockEntries")} opposite
				WHERE opposite.Appendix_Id = se.Appendix_Id AND SIGN(opposite.Count) = -SIGN(se.Count))
			THEN 1 ELSE 0 END AS BIT)";

		/// <summary>
		/// LEFT JOINs keep entries that have no appendix or draft; a null sd.Kind makes the
		/// draft-purchase CASE give 0.
		/// </summary>
		private string FromClause => $@"
		FROM {T("Inventory", "StockEntries")} se
		LEFT JOIN {T("Inventory", "StockAppendixes")}     sa  ON sa.Id  = se.Appendix_Id
		LEFT JOIN {T("Inventory", "StockMetadataRecords")} smr ON smr.Id = sa.MetadataRecordId
		LEFT JOIN {T("Inventory", "StockDrafts")} sd ON sd.Id = se.StockDraft_Id";

		/// <summary>
		/// The CreatedAt window is half-open, so neighbouring monthly chunks never return the same
		/// entry twice.
		/// </summary>
		private string BuildSqlChunk(DateTimeOffset? cutoff) => $@"
		SELECT {SelectColumns}
		{FromClause}
		WHERE se.CreatedAt >= @from AND se.CreatedAt < @to
		{(cutoff.HasValue ? "AND se.StockDate >= @cutoff" : "")}
		{OuFilter("se.OrganizationalUnitId")}";

		/// <summary>
		/// Filters on UpdatedAt rather than CreatedAt, so edits to old entries are picked up as
		/// well as new ones.
		/// </summary>
		private string BuildSqlDelta(DateTimeOffset? cutoff) => $@"
		SELECT {SelectColumns}
		{FromClause}
		WHERE se.UpdatedAt >= @lastSync
		{(cutoff.HasValue ? "AND se.StockDate >= @cutoff" : "")}
		{OuFilter("se.OrganizationalUnitId")}";
	}
}
