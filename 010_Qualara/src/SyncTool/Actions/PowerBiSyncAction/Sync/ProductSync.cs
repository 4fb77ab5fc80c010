/*
 * copies changed products into dim_products, and the variants and instances of those products into
 * dim_product_variants and dim_product_instances, comparing the source UpdatedAt with the saved
 * sync time. Sync first runs a kind backfill on the Azure connection, then reads the changed
 * product ids. If any exist, it upserts products by product_id, then variants and instances for
 * those ids in chunks of 1,000. One Azure connection is shared by all steps, while each source
 * read opens its own connection. The returned count covers product rows only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// syncs products, variants and instances from Sapera to Azure SQL dim_products,
/// dim_product_variants and dim_product_instances.
/// also carries kind + aggregation info from the sapera ProductAggregatedPrintProperties table.
/// uses UpdatedAt >= lastSync for efficient delta detection.
/// </summary>
internal class ProductSync : BasePowerBiSync
{
	public override string EntityName => "dim_products";

	public ProductSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
		: base(ctx, stateManager)
	{ }

	public override int Sync()
	{
		var lastSync = StateManager.GetLastSyncAt(EntityName);

		// one-time backfill: rows synced before the kind column existed get kind from source
		using var azureConnection = OpenAzureSql();
		// this runs on every Sync, before the empty-change check, so it happens even when no
		// product changed; when nothing is missing it costs only one COUNT.
		BackfillKindIfMissing(azureConnection);

		Log($"Querying changed products ({SinceText(lastSync)})...");

		// find products changed since last sync
		var changedProductIds = GetChangedProductIds(lastSync);

		if (changedProductIds.Count == 0)
		{
			Log($"No changes.");
			return 0;
		}

		Log($"{changedProductIds.Count} products changed — syncing products...");

		// sync products
		int productCount = SyncProducts(azureConnection, lastSync);
		Log($"Syncing variants for {changedProductIds.Count} products...");

		// sync variants + instances for changed products
		SyncVariants(azureConnection, changedProductIds);
		Log($"Syncing instances...");
		SyncInstances(azureConnection, changedProductIds);

		return productCount;
	}

	private List<int> GetChangedProductIds(DateTimeOffset lastSync)
	{
		var ids = new List<int>();

		// using >= re-reads products updated exactly at the saved time rather than missing them.
		// This list drives both the empty check and the variant and instance chunks.
		string sql = $@"SELECT Id FROM {T("Inventory", "Products")} WHERE UpdatedAt >= @lastSync";

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = (object)lastSync;
		using var reader = cmd.ExecuteReader();

		while (reader.Read())
			ids.Add(reader.GetInt32(0));

		return ids;
	}

	private void BackfillKindIfMissing(SqlConnection azure)
	{
		// any dim_products row with a NULL kind triggers the backfill; otherwise the method
		// returns after this count.
		using (var cmd = new SqlCommand(
			"SELECT COUNT(*) FROM dim_products WHERE kind IS NULL", azure))
		{
			cmd.CommandTimeout = 60;

			if ((int)cmd.ExecuteScalar() == 0)
				return;
		}

		Log("Backfilling product kind (one-time)...");

		var table = new DataTable();
		table.Columns.Add("product_id", typeof(int));
		table.Columns.Add("kind", typeof(byte));

		using (var sapera = OpenSapera())
		{
			// kind is cast to TINYINT in SQL so that GetByte can read it. All source products are
			// loaded, not only those whose kind is NULL in the target.
			string sql = $@"
				SELECT p.Id, CAST(p.Kind AS TINYINT)
				FROM {T("Inventory", "Products")} p";

			using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 300 };
			using var reader = cmd.ExecuteReader();

			while (reader.Read())
				table.Rows.Add(reader.GetInt32(0), reader.IsDBNull(1) ? (object)DBNull.Value : reader.GetByte(1));
		}

		if (table.Rows.Count == 0)
			return;

		// a # temp table lives in the Azure connection's session, so the bulk copy and the UPDATE
		// must use this same connection.
		Execute(azure, @"
			CREATE TABLE #staging_product_kind (
				product_id INT NOT NULL PRIMARY KEY,
				kind       TINYINT NULL
			)");

		using (var bulkCopy = new SqlBulkCopy(azure))
		{
			bulkCopy.DestinationTableName = "#staging_product_kind";
			bulkCopy.BulkCopyTimeout = 300;
			bulkCopy.ColumnMappings.Add("product_id", "product_id");
			bulkCopy.ColumnMappings.Add("kind", "kind");
			bulkCopy.WriteToServer(table);
		}

		// only target rows with a matching product_id change, and they take the source kind even
		// if they already had one.
		Execute(azure, @"
			UPDATE p
			SET p.kind = t.kind
			FROM dim_products p
			JOIN #staging_product_kind t ON t.product_id = p.product_id");

		Execute(azure, "DROP TABLE IF EXISTS #staging_product_kind");
	}

	private int SyncProducts(SqlConnection azure, DateTimeOffset lastSync)
	{
		var table = new DataTable();
		table.Columns.Add("product_id", typeof(int));
		table.Columns.Add("identifier", typeof(string));
		table.Columns.Add("display_name", typeof(string));
		table.Columns.Add("category_id", typeof(int));
		table.Columns.Add("modified_at", typeof(DateTimeOffset));
		table.Columns.Add("search_tags", typeof(string));
		table.Columns.Add("ean", typeof(string));
		table.Columns.Add("manufacturer_id", typeof(int));
		table.Columns.Add("manufacturer_name", typeof(string));
		table.Columns.Add("included_in_revenue", typeof(bool));
		table.Columns.Add("excluded_from_db_dg", typeof(bool));
		table.Columns.Add("kind", typeof(byte));
		table.Columns.Add("aggregation_identifier", typeof(string));
		table.Columns.Add("aggregation_display_name", typeof(string));

		// per product, the search tags are joined alphabetically with ', ' (tags Blue and Apple
		// give 'Apple, Blue'), and the cast to NVARCHAR(MAX) keeps STRING_AGG from failing past
		// 8,000 bytes. ean is one barcode of Kind 3 not tied to a variant; TOP 1 with no ORDER BY
		// takes any one if several match. The aggregation pair stays NULL unless
		// IsAggregatedPrintSupported is 1, and the LEFT JOINs keep products that have no
		// manufacturer or aggregation row.
		string sql = $@"
			SELECT
				p.Id,
				p.Identifier,
				p.DisplayName,
				p.CategoryId,
				p.UpdatedAt,
				(SELECT STRING_AGG(CAST(st.DisplayName AS NVARCHAR(MAX)), ', ') WITHIN GROUP (ORDER BY st.DisplayName)
				 FROM {T("Inventory", "ProductSearchTags")} pst
				 JOIN {T("Inventory", "SearchTags")} st ON st.Id = pst.SearchTag_Id
				 WHERE pst.Product_Id = p.Id) AS search_tags,
				(SELECT TOP 1 pb.Code
				 FROM {T("Inventory", "ProductBarCodes")} pb
				 WHERE pb.ProductId = p.Id AND pb.Kind = 3 AND pb.ProductVariantId IS NULL) AS ean,
				p.ManufacturerId,
				ma.ActorText,
				p.IncludedInRevenue,
				p.ShouldBeExcludedFromDbDg,
				CAST(p.Kind AS TINYINT),
				CASE WHEN p.IsAggregatedPrintSupported = 1 THEN app.AggregatedIdentifier END,
				CASE WHEN p.IsAggregatedPrintSupported = 1 THEN app.AggregatedDisplayName END
			FROM {T("Inventory", "Products")} p
			LEFT JOIN {T("Actors", "Actors")} ma ON ma.Id = p.ManufacturerId
			LEFT JOIN {T("Inventory", "ProductAggregatedPrintProperties")} app ON app.Id = p.Id
			WHERE p.UpdatedAt >= @lastSync";

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = (object)lastSync;
		cmd.CommandTimeout = 300;
		using var reader = cmd.ExecuteReader();

		while (reader.Read())
		{
			// values are positional and match the columns above. DisplayName, UpdatedAt and the
			// two flags are read without a null check.
			table.Rows.Add(
				reader.GetInt32(0),
				DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),
				reader.GetString(2),
				reader.IsDBNull(3) ? (object)DBNull.Value : reader.GetInt32(3),
				reader.GetDateTimeOffset(4),
				DbVal(reader.IsDBNull(5) ? null : reader.GetString(5)),
				DbVal(reader.IsDBNull(6) ? null : reader.GetString(6)),
				reader.IsDBNull(7) ? (object)DBNull.Value : reader.GetInt32(7),
				DbVal(reader.IsDBNull(8) ? null : reader.GetString(8)),
				reader.GetBoolean(9),
				reader.GetBoolean(10),
				reader.IsDBNull(11) ? (object)DBNull.Value : reader.GetByte(11),
				DbVal(reader.IsDBNull(12) ? null : reader.GetString(12)),
				DbVal(reader.IsDBNull(13) ? null : reader.GetString(13))
			);
		}

		// upsert keyed on product_id; its result is what Sync returns.
		return BulkUpsert(azure, table, "dim_products", "product_id");
	}

	private void SyncVariants(SqlConnection azure, List<int> productIds)
	{
		var table = new DataTable();
		table.Columns.Add("variant_id", typeof(int));
		table.Columns.Add("product_id", typeof(int));
		table.Columns.Add("identifier", typeof(string));
		table.Columns.Add("display_name", typeof(string));
		table.Columns.Add("ean", typeof(string));

		// one source connection serves every chunk. Each reader is disposed at the end of its loop
		// pass, before the next command runs, because a connection allows only one open reader
		// unless MARS is enabled.
		using var sapera = OpenSapera();

		// chunk product IDs to avoid SQL IN clause limits
		const int batchSize = 1000;
		for (int i = 0; i < productIds.Count; i += batchSize)
		{
			// for example, 2,500 ids give chunks of 1,000, 1,000 and 500. Rows from all chunks
			// collect in one table and are upserted once.
			var chunk = productIds.GetRange(i, Math.Min(batchSize, productIds.Count - i));
			var idList = string.Join(",", chunk);

			string sql = $@"
				SELECT pv.Id, pv.ProductId, pv.Identifier, pv.DisplayName, pv.GlobalTradeItemNumber
				FROM {T("Inventory", "ProductVariants")} pv
				WHERE pv.ProductId IN ({idList})";

			using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 300 };
			using var reader = cmd.ExecuteReader();

			while (reader.Read())
			{
				table.Rows.Add(
					reader.GetInt32(0),
					reader.GetInt32(1),
					DbVal(reader.IsDBNull(2) ? null : reader.GetString(2)),
					DbVal(reader.IsDBNull(3) ? null : reader.GetString(3)),
					DbVal(reader.IsDBNull(4) ? null : reader.GetString(4))
				);
			}
		}

		// the upsert is skipped when none of the changed products has variants.
		if (table.Rows.Count > 0)
			BulkUpsert(azure, table, "dim_product_variants", "variant_id");
	}

	private void SyncInstances(SqlConnection azure, List<int> productIds)
	{
		var table = new DataTable();
		table.Columns.Add("instance_id", typeof(int));
		table.Columns.Add("product_id", typeof(int));
		table.Columns.Add("variant_id", typeof(int));
		table.Columns.Add("serial_number", typeof(string));
		table.Columns.Add("registration_number", typeof(string));

		using var sapera = OpenSapera();

		const int batchSize = 1000;
		for (int i = 0; i < productIds.Count; i += batchSize)
		{
			var chunk = productIds.GetRange(i, Math.Min(batchSize, productIds.Count - i));
			var idList = string.Join(",", chunk);

			string sql = $@"
				SELECT pi.Id, pi.ProductId, pi.VariantId, pi.SerialNumber, pi.RegistrationNumber
				FROM {T("Inventory", "ProductInstances")} pi
				WHERE pi.ProductId IN ({idList})";

			using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 300 };
			using var reader = cmd.ExecuteReader();

			while (reader.Read())
			{
				// this uses the same chunking and single upsert as SyncVariants, keyed on
				// instance_id. VariantId may be NULL, but the product id may not.
				table.Rows.Add(
					reader.GetInt32(0),
					reader.GetInt32(1),
					reader.IsDBNull(2) ? (object)DBNull.Value : reader.GetInt32(2),
					DbVal(reader.IsDBNull(3) ? null : reader.GetString(3)),
					DbVal(reader.IsDBNull(4) ? null : reader.GetString(4))
				);
			}
		}

		if (table.Rows.Count > 0)
			BulkUpsert(azure, table, "dim_product_instances", "instance_id");
	}
}
