/*
 * keeps dim_product_suppliers in step with the source supplier rows, using the products' UpdatedAt
 * as the change signal. With no saved state (MinValue) the whole table is loaded and replaced.
 * Otherwise the changed product ids are read, and either a full replace runs (at 50,000 or more)
 * or the ids are worked in chunks of 5,000. Each chunk is reloaded from the source, its target
 * rows are deleted and the fresh rows are upserted by id. Deleting before upserting is what drops
 * suppliers that no longer exist at the source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// syncs suppliers per product and org. unit from Inventory.ProductSuppliers.
/// the delta for this table is driven by Products.UpdatedAt — when a
/// product has changed, all of its supplier rows are deleted and reinserted.
/// </summary>
internal class ProductSuppliersSync : BasePowerBiSync
{
	public override string EntityName => "dim_product_suppliers";

	public ProductSuppliersSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
		: base(ctx, stateManager)
	{ }

	public override int Sync()
	{
		var lastSync = StateManager.GetLastSyncAt(EntityName);

		if (lastSync == DateTimeOffset.MinValue)
		{
			Log("Querying product suppliers (full replace, first run)...");
			var fullTable = BuildStaging(null);

			// an empty first load returns before connecting to Azure, so the target is left
			// untouched.
			if (fullTable.Rows.Count == 0)
			{
				Log("No product suppliers found.");
				return 0;
			}

			Log($"Fetched {fullTable.Rows.Count} product suppliers — replacing...");

			using var azureConnection = OpenAzureSql();
			return BulkReplace(azureConnection, fullTable, "dim_product_suppliers");
		}

		Log($"Querying changed products for supplier sync ({SinceText(lastSync)})...");
		var changedProductIds = GetChangedProductIds(lastSync);

		if (changedProductIds.Count == 0)
		{
			Log("No supplier changes.");
			return 0;
		}

		Log($"{changedProductIds.Count} products changed — resyncing their suppliers...");
		using var azure = OpenAzureSql();

		if (changedProductIds.Count >= 50000)
		{
			// too large for the per-product delta; a full replace is simpler at this scale
			Log("Large change set — doing a full replace instead of a per-product delta...");
			var fullTable = BuildStaging(null);
			return BulkReplace(azure, fullTable, "dim_product_suppliers");
		}

		int total = 0;
		const int batchSize = 5000;

		for (int i = 0; i < changedProductIds.Count; i += batchSize)
		{
			// for example, 12,000 changed ids give chunks of 5,000, 5,000 and 2,000, with the last
			// length coming from Count - i.
			var chunk = changedProductIds.GetRange(i, Math.Min(batchSize, changedProductIds.Count - i));

			var table = BuildStaging(chunk);
			// the delete runs even when the chunk's staging table is empty, so a product that lost
			// all its suppliers ends up with none in the target.
			DeleteSuppliersForProducts(azure, chunk);
			total += BulkUpsert(azure, table, "dim_product_suppliers", "id");
		}

		return total;
	}

	private List<int> GetChangedProductIds(DateTimeOffset lastSync)
	{
		var ids = new List<int>();

		// using >= rather than > means a product updated exactly at the saved time is read again
		// instead of being missed.
		string sql = $"SELECT Id FROM {T("Inventory", "Products")} WHERE UpdatedAt >= @lastSync";

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera);
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = (object)lastSync;
		cmd.CommandTimeout = 120;
		using var reader = cmd.ExecuteReader();
		while (reader.Read())
			ids.Add(reader.GetInt32(0));

		return ids;
	}

	private void DeleteSuppliersForProducts(SqlConnection azure, List<int> productIds)
	{
		// chunk in 1000s to keep the IN lists short
		const int sqlBatch = 1000;

		for (int i = 0; i < productIds.Count; i += sqlBatch)
		{
			var chunk = productIds.GetRange(i, Math.Min(sqlBatch, productIds.Count - i));
			var idList = string.Join(",", chunk);
			Execute(azure, $"DELETE FROM dim_product_suppliers WHERE product_id IN ({idList})");
		}
	}

	private DataTable BuildStaging(List<int>? productIds)
	{
		var table = new DataTable();
		table.Columns.Add("id", typeof(int));
		table.Columns.Add("product_id", typeof(int));
		table.Columns.Add("variant_id", typeof(int));
		table.Columns.Add("ou_id", typeof(int));
		table.Columns.Add("supplier_actor_id", typeof(int));
		table.Columns.Add("is_main", typeof(bool));
		table.Columns.Add("cost_price", typeof(decimal));
		table.Columns.Add("supplier_identifier", typeof(string));

		// null selects every supplier row. A list becomes an IN filter over all of its ids, which
		// is up to 5,000 per call from Sync.
		string productFilter = productIds == null
			? ""
			: $"WHERE ps.ProductId IN ({string.Join(",", productIds)})";

		string sql = $@"
			SELECT
				ps.Id,
				ps.ProductId,
				ps.VariantId,
				ps.OrganizationalUnitId,
				ps.SupplierActorId,
				ps.IsMain,
				ps.CostPrice,
				ps.SupplierIdentifier
			FROM {T("Inventory", "ProductSuppliers")} ps
			{productFilter}";

		using var sapera = OpenSapera();
		using var cmd = new SqlCommand(sql, sapera) { CommandTimeout = 300 };
		using var reader = cmd.ExecuteReader();

		while (reader.Read())
		{
			// values go in by position, so this order must match the columns added above. Only
			// VariantId, CostPrice and SupplierIdentifier are null-checked; a NULL in any other
			// column makes its typed getter throw.
			table.Rows.Add(
				reader.GetInt32(0),
				reader.GetInt32(1),
				reader.IsDBNull(2) ? (object)DBNull.Value : reader.GetInt32(2),
				reader.GetInt32(3),
				reader.GetInt32(4),
				reader.GetBoolean(5),
				reader.IsDBNull(6) ? (object)DBNull.Value : reader.GetDecimal(6),
				DbVal(reader.IsDBNull(7) ? null : reader.GetString(7))
			);
		}

		return table;
	}
}
