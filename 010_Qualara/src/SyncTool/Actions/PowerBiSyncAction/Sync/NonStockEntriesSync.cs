/*
 * Copies non-stock entries whose UpdatedInfo_ModifiedAt is at or after the stored last-sync time
 * from the Sapera source into the fact_non_stock_entries table in Azure SQL. Sync first fills a
 * staging DataTable through BuildStaging and bulk-upserts it keyed on id. It then removes ids
 * recorded as deleted, but only when an earlier sync time exists, and finally calls the override
 * backfill. The value returned is the upsert count plus the delete count.
 */
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

// Incremental UPSERT on fact_non_stock_entries, using UpdatedInfo_ModifiedAt as
// the watermark. Entries deleted since the last sync are removed as well, and
// the per-entry override columns get a one-time backfill.
internal class NonStockEntriesSync : BasePowerBiSync
{
	public override string EntityName => "fact_non_stock_entries";

	public NonStockEntriesSync(PowerBiSyncContext ctx, SyncStateManager stateManager) : base(ctx, stateManager) { }

	public override int Sync()
	{
		// DateTimeOffset.MinValue is treated as "never synced" further down; in BuildStaging it
		// makes the >= filter match every entry.
		var lastSync = StateManager.GetLastSyncAt(EntityName);
		Log($"Querying non-stock entries ({SinceText(lastSync)})...");

		var dataTable = BuildStaging(lastSync);
		int total = 0;
		// The Azure SQL connection is opened only when there is something to upsert, so total
		// stays 0 on an empty fetch.
		if (dataTable.Rows.Count > 0)
		{
			Log($"Fetched {dataTable.Rows.Count} non-stock entries — upserting...");
			using var azureSql = OpenAzureSql();
			total = BulkUpsert(azureSql, dataTable, "fact_non_stock_entries", "id");
		}
		else
			Log("No new non-stock entries.");


		// On a first run (lastSync is MinValue) the deleted-id lookup is skipped entirely.
		if (lastSync > DateTimeOffset.MinValue)
		{
			// Delete what's been deleted
			var ids = GetDeletedIds(lastSync);
			if (ids.Count > 0)
			{
				Log($"Ensuring {ids.Count} removed non-stock entries are deleted from PowerBi...");
				total += DeleteInAzureByIds("fact_non_stock_entries", "id", ids);
			}
		}

		// The cutoff is written into the SQL text as a yyyy-MM-dd literal because the backfill
		// query is handed over as a plain string with no parameters, unlike BuildStaging which
		// binds @cutoff.
		var filter = Ctx.CutoffDate != null ? $"AND nse.RegistrationDate >= '{Ctx.CutoffDate:yyyy-MM-dd}'" : "";
		// Only entries with at least one override column set are selected; the final argument is
		// true only when lastSync is MinValue.
		BackfillEntryOverridesOnce("fact_non_stock_entries_override_backfill",
			$"SELECT nse.Id, nse.IncludeInRevenueOverride, nse.IncludeInDbOverride\r\n" +
			$"\t\t\t\tFROM {T("Inventory", "NonStockEntries")} nse\r\n" +
			$"\t\t\t\tWHERE (nse.IncludeInRevenueOverride IS NOT NULL OR nse.IncludeInDbOverride IS NOT NULL)\r\n" +
			$"\t\t\t\t{filter}\r\n" +
			$"\t\t\t\t{OuFilter("nse.OrganizationalUnitId")}",
			 "fact_non_stock_entries", lastSync == DateTimeOffset.MinValue);

		return total;
	}

	/// <summary>
	/// Reads ids from the deletion log whose CreatedInfo_ModifiedAt is strictly after lastSync,
	/// limited by the same organizational-unit filter as the fetch, so deletions outside that
	/// filter are not returned.
	/// </summary>
	private List<int> GetDeletedIds(DateTimeOffset lastSync)
	{
		var sql = $@"
			SELECT deletedNonStockEntries.NonStockEntryId
			FROM {T("Inventory", "DeletedNonStockEntries")} deletedNonStockEntries
			WHERE deletedNonStockEntries.CreatedInfo_ModifiedAt > @lastSync
			{OuFilter("deletedNonStockEntries.OrganizationalUnitId")}";

		var ids = new List<int>();

		using var conn = OpenSapera();
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
		cmd.CommandTimeout = 120;

		using var reader = cmd.ExecuteReader();
		while (reader.Read())
			ids.Add(reader.GetInt32(0));

		return ids;
	}

	/// <summary>
	/// Builds the rows to upsert; the DataTable columns are filled positionally from reader
	/// ordinals, so their order must match the SELECT list exactly, and adding a column means
	/// changing both in step.
	/// </summary>
	private DataTable BuildStaging(DateTimeOffset lastSync)
	{
		var dt = new DataTable();
		dt.Columns.Add("id", typeof(int));
		dt.Columns.Add("registration_date", typeof(DateTime));
		dt.Columns.Add("financial_date", typeof(DateTime));
		dt.Columns.Add("ou_id", typeof(int));
		dt.Columns.Add("product_id", typeof(int));
		dt.Columns.Add("variant_id", typeof(int));
		dt.Columns.Add("instance_id", typeof(int));
		dt.Columns.Add("kind", typeof(byte));
		dt.Columns.Add("quantity", typeof(decimal));
		dt.Columns.Add("cost_price", typeof(decimal));
		dt.Columns.Add("sales_price", typeof(decimal));
		dt.Columns.Add("discount_per_unit", typeof(decimal));
		dt.Columns.Add("sales_amount", typeof(decimal));
		dt.Columns.Add("customer_actor_id", typeof(int));
		dt.Columns.Add("supplier_actor_id", typeof(int));
		dt.Columns.Add("source_ou_id", typeof(int));
		dt.Columns.Add("source_type", typeof(string));
		dt.Columns.Add("source_id", typeof(int));
		dt.Columns.Add("discount_amount", typeof(decimal));
		dt.Columns.Add("vat_rate", typeof(decimal));
		dt.Columns.Add("created_at", typeof(DateTimeOffset));
		dt.Columns.Add("updated_at", typeof(DateTimeOffset));
		dt.Columns.Add("metadata_record_id", typeof(int));
		dt.Columns.Add("metadata_record_name", typeof(string));
		dt.Columns.Add("operator_id", typeof(int));
		dt.Columns.Add("original_operator_id", typeof(int));
		dt.Columns.Add("effective_date", typeof(DateTime));
		dt.Columns.Add("include_in_revenue_override", typeof(bool));
		dt.Columns.Add("include_in_db_override", typeof(bool));

		var cutoff = Ctx.CutoffDate;
		// The watermark test is inclusive (>=), so rows stamped exactly at lastSync are fetched
		// again; the id-keyed upsert makes such repeats harmless. Kind is cast to TINYINT so
		// reader.GetByte can read it.
		var sql = $@"
			SELECT
				nse.Id,
				{ServerDate("nse.RegistrationDate")},
				{ServerDate("nse.FinancialDate")},
				nse.OrganizationalUnitId,
				nse.ProductId,
				nse.ProductVariantId,
				nse.ProductInstanceId,
				CAST(nse.Kind AS TINYINT),
				nse.Quantity,
				nse.CostPrice,
				nse.SalesPrice,
				nse.DiscountPerUnit,
				nse.SalesAmount,
				nse.CustomerActorId,
				nse.SupplierActorId,
				nse.SourceOrganizationalUnitId,
				nse.ExternalReference_SourceType,
				nse.ExternalReference_SourceId,
				nse.DiscountAmount,
				nse.SalesPriceVatRate,
				nse.CreatedInfo_ModifiedAt,
				nse.UpdatedInfo_ModifiedAt,
				nsa.MetadataRecordId,
				smr.DisplayName,
				nse.OperatorId,
				nse.OriginalOperatorId,
				{ServerDate("nse.EffectiveDate")},
				nse.IncludeInRevenueOverride,
				nse.IncludeInDbOverride
			FROM {T("Inventory", "NonStockEntries")} nse
			LEFT JOIN {T("Inventory", "NonStockAppendixes")} nsa ON nsa.Id = nse.Appendix_Id
			LEFT JOIN {T("Inventory", "StockMetadataRecords")} smr ON smr.Id = nsa.MetadataRecordId
			WHERE nse.UpdatedInfo_ModifiedAt >= @lastSync
			{(cutoff.HasValue ? "AND nse.RegistrationDate >= @cutoff" : "")}
			{OuFilter("nse.OrganizationalUnitId")}";

		using var conn = OpenSapera();
		using var cmd = new SqlCommand(sql, conn);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
		// @cutoff is bound only when the SQL text contains the matching condition, keeping
		// placeholders and parameters in step.
		if (cutoff.HasValue)
			cmd.Parameters.Add("@cutoff", SqlDbType.DateTimeOffset).Value = cutoff.Value;
		cmd.CommandTimeout = 600;

		using var reader = cmd.ExecuteReader();
		// Nullable columns become DBNull.Value; columns read without an IsDBNull check (for
		// example id, registration date, quantities, prices, discount amount and both timestamps)
		// would throw on a NULL value.
		while (reader.Read())
			dt.Rows.Add(
				reader.GetInt32(0),
				reader.GetDateTime(1),
				reader.IsDBNull(2) ? DBNull.Value : reader.GetDateTime(2),
				reader.GetInt32(3),
				reader.GetInt32(4),
				reader.IsDBNull(5) ? DBNull.Value : reader.GetInt32(5),
				reader.IsDBNull(6) ? DBNull.Value : reader.GetInt32(6),
				reader.GetByte(7),
				reader.GetDecimal(8),
				reader.GetDecimal(9),
				reader.GetDecimal(10),
				reader.GetDecimal(11),
				reader.GetDecimal(12),
				reader.IsDBNull(13) ? DBNull.Value : reader.GetInt32(13),
				reader.IsDBNull(14) ? DBNull.Value : reader.GetInt32(14),
				reader.IsDBNull(15) ? DBNull.Value : reader.GetInt32(15),
				DbVal(reader.IsDBNull(16) ? null : reader.GetString(16)),
				reader.IsDBNull(17) ? DBNull.Value : reader.GetInt32(17),
				reader.GetDecimal(18),
				reader.IsDBNull(19) ? DBNull.Value : reader.GetDecimal(19),
				reader.GetDateTimeOffset(20),
				reader.GetDateTimeOffset(21),
				reader.IsDBNull(22) ? DBNull.Value : reader.GetInt32(22),
				DbVal(reader.IsDBNull(23) ? null : reader.GetString(23)),
				reader.IsDBNull(24) ? DBNull.Value : reader.GetInt32(24),
				reader.IsDBNull(25) ? DBNull.Value : reader.GetInt32(25),
				reader.IsDBNull(26) ? DBNull.Value : reader.GetDateTime(26),
				reader.IsDBNull(27) ? DBNull.Value : reader.GetBoolean(27),
				reader.IsDBNull(28) ? DBNull.Value : reader.GetBoolean(28));

		return dt;
	}
}
