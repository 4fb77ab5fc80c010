using System.Data;
using Qualara.SyncTool.Actions.PowerBiSyncAction;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Mirrors per-OU sales PRICE TYPE assignments from SAPERA into dim_product_price_preferences:
///
/// <list type="bullet">
///   <item><c>ProductSalesPricePreferences</c> — per product + OU (product-level).</item>
///   <item><c>ProductVariantSalesPricePreferences</c> — per variant + OU. Variant rows are merged
///         with negated ids.</item>
/// </list>
///
/// Grain: one row per (product, OU) or (variant, OU). variant_id is NULL for product-level rows.
///
/// Incremental: products updated since the last run get their pref rows refreshed
/// (delete + insert by product_id).
/// First run (last_sync_at = MinValue): full replace.
/// </summary>
internal class ProductPricePreferencesSync : BasePowerBiSync
{
	public override string EntityName => "dim_product_price_preferences";

	public ProductPricePreferencesSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
		: base(ctx, stateManager) { }

	public override int Sync()
	{
		// ── FIRST RUN: full replace ──────────────────────────────────────────────
		DateTimeOffset lastSync = StateManager.GetLastSyncAt(EntityName);
		// MinValue is the marker for "never synced"; any other value takes the incremental path
		// below.
		if (lastSync == DateTimeOffset.MinValue)
		{
			Log("Querying product price preferences (full replace, first run)...");
			DataTable staging = BuildStaging(productIds: null);
			// An empty first run returns 0 without touching the target table.
			if (staging.Rows.Count == 0)
			{
				Log("No price preferences found.");
				return 0;
			}

			Log($"Fetched {staging.Rows.Count} price preferences — replacing...");
			using SqlConnection azure = OpenAzureSql();
			return BulkReplace(azure, staging, "dim_product_price_preferences");
		}

		// ── INCREMENTAL: products changed since last run ─────────────────────────
		Log("Querying changed products for price preference sync (" + SinceText(lastSync) + ")...");
		// UpdatedAt >= lastSync is inclusive, so a product updated exactly at the boundary is
		// re-synced again next run; the delete-then-upsert below makes that repeat harmless.
		List<int> changed = GetChangedProductIds(lastSync);

		// Only product UpdatedAt is checked, so a preference edit that leaves the product's
		// UpdatedAt unchanged is not picked up until the product itself changes.
		if (changed.Count == 0)
		{
			Log("No price preference changes.");
			return 0;
		}

		Log($"{changed.Count} products changed — resyncing their price preferences...");
		DataTable staging2 = BuildStaging(productIds: changed);

		using SqlConnection azure2 = OpenAzureSql();
		// Deleting by product_id first also removes product and variant preference rows that no
		// longer exist at the source; the upsert alone would leave them behind.
		DeletePreferencesForProducts(azure2, changed);
		return BulkUpsert(azure2, staging2, "dim_product_price_preferences", keyColumn: "id");
	}

	/// <summary>
	/// Gets IDs of products whose UpdatedAt is at or after the last sync.
	/// </summary>
	private List<int> GetChangedProductIds(DateTimeOffset lastSync)
	{
		List<int> ids = new List<int>();
		string sql = $"SELECT Id FROM {T("Inventory", "Products")} WHERE UpdatedAt >= @lastSync";

		using SqlConnection saperaConn = OpenSapera();
		using SqlCommand cmd = new SqlCommand(sql, saperaConn);
		cmd.CommandTimeout = 120;
		cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
		using SqlDataReader reader = cmd.ExecuteReader();

		while (reader.Read())
			ids.Add(reader.GetInt32(0));

		return ids;
	}

	/// <summary>
	/// Deletes existing price pref rows for the given product IDs in batches of 1000.
	/// </summary>
	private void DeletePreferencesForProducts(SqlConnection azure, List<int> productIds)
	{
		const int batchSize = 1000;
		// Batches of 1000 keep each IN-list bounded. For example, 2500 ids give deletes of 1000,
		// 1000 and 500.
		for (int i = 0; i < productIds.Count; i += batchSize)
		{
			string idList = string.Join(",", productIds.GetRange(i, Math.Min(batchSize, productIds.Count - i)));
			Execute(azure, $"DELETE FROM dim_product_price_preferences WHERE product_id IN ({idList})");
		}
	}

	/// <summary>
	/// Assembles the staging DataTable from two sources:
	///   1. ProductSalesPricePreferences   → variant_id = NULL, ou_id, price_type_id
	///   2. ProductVariantSalesPricePreferences → variant_id = ProductVariantId, ou_id, price_type_id
	///
	/// Merge strategy: both sources go into the same table. Variant rows have negated Ids to avoid
	/// primary key collision with product rows.
	///
	/// Columns: id, product_id, variant_id, ou_id, current_sales_price_type_id,
	///          current_ordinal_price_type_id
	/// </summary>
	private DataTable BuildStaging(List<int>? productIds)
	{
		DataTable dt = new DataTable();
		dt.Columns.Add("id", typeof(int));
		dt.Columns.Add("product_id", typeof(int));
		dt.Columns.Add("variant_id", typeof(int));
		dt.Columns.Add("ou_id", typeof(int));
		dt.Columns.Add("current_sales_price_type_id", typeof(int));
		dt.Columns.Add("current_ordinal_price_type_id", typeof(int));

		// A null list means the whole table with no filter; a non-null list always has at least
		// one id here, because Sync returns early when it is empty.
		if (productIds == null)
		{
			LoadProductPreferences(dt, null);
			LoadVariantPreferences(dt, null);
		}
		else
		{
			const int batchSize = 1000;
			for (int i = 0; i < productIds.Count; i += batchSize)
			{
				List<int> batch = productIds.GetRange(i, Math.Min(batchSize, productIds.Count - i));
				LoadProductPreferences(dt, batch);
				LoadVariantPreferences(dt, batch);
			}
		}

		return dt;
	}

	/// <summary>
	/// Reads product-level price preferences from ProductSalesPricePreferences.
	/// variant_id = DBNull (product-level row).
	/// </summary>
	private void LoadProductPreferences(DataTable staging, List<int>? productIds)
	{
		// The ids are integers joined directly into the SQL text, so no parameters are needed.
		string whereClause = productIds == null ? "" : $"WHERE psp.ProductId IN ({string.Join(",", productIds)})";

		string sql = $@"
			SELECT
				psp.Id,
				psp.ProductId,
				CAST(NULL AS INT)                       AS VariantId,
				psp.OrganizationalUnitId,
				psp.CurrentSalesPriceTypeId,
				psp.CurrentOrdinalSalesPriceTypeId
			FROM {T("Inventory", "ProductSalesPricePreferences")} psp
			{whereClause}";

		using SqlConnection saperaConn = OpenSapera();
		using SqlCommand cmd = new SqlCommand(sql, saperaConn);
		cmd.CommandTimeout = 300;
		using SqlDataReader reader = cmd.ExecuteReader();

		while (reader.Read())
		{
			staging.Rows.Add(
				reader.GetInt32(0),   // Id
				reader.GetInt32(1),   // ProductId
				DBNull.Value,         // variant_id = NULL for product-level
				reader.GetInt32(3),   // OrganizationalUnitId
				reader.GetInt32(4),   // CurrentSalesPriceTypeId
				reader.GetInt32(5));  // CurrentOrdinalSalesPriceTypeId
		}
	}

	/// <summary>
	/// Reads variant-level price preferences from ProductVariantSalesPricePreferences.
	/// variant_id = ProductVariantId; the Id is negated so it cannot collide with product-level Ids.
	/// </summary>
	private void LoadVariantPreferences(DataTable staging, List<int>? productIds)
	{
		// This filter starts with AND, not WHERE, because the query already has a JOIN and no
		// WHERE; the appended text becomes the query's only WHERE condition.
		string whereClause = productIds == null ? ""
														: $"AND pv.ProductId IN ({string.Join(",", productIds)})";

		string sql = $@"
			SELECT
				-pvsp.Id                                AS Id,
				pv.ProductId,
				pvsp.ProductVariantId                   AS VariantId,
				pvsp.OrganizationalUnitId,
				pvsp.CurrentSalesPriceTypeId,
				pvsp.CurrentOrdinalSalesPriceTypeId
			FROM {T("Inventory", "ProductVariantSalesPricePreferences")} pvsp
			JOIN {T("Inventory", "ProductVariants")} pv ON pv.Id = pvsp.ProductVariantId
			{whereClause}";

		using SqlConnection saperaConn = OpenSapera();
		using SqlCommand cmd = new SqlCommand(sql, saperaConn);
		cmd.CommandTimeout = 300;
		using SqlDataReader reader = cmd.ExecuteReader();

		while (reader.Read())
		{
			staging.Rows.Add(
				reader.GetInt32(0),   // Id  (negated by SQL above)
				reader.GetInt32(1),   // ProductId
				reader.IsDBNull(2) ? DBNull.Value : reader.GetInt32(2),   // VariantId
				reader.GetInt32(3),   // OrganizationalUnitId
				reader.GetInt32(4),   // CurrentSalesPriceTypeId
				reader.GetInt32(5));  // CurrentOrdinalSalesPriceTypeId
		}
	}
}
