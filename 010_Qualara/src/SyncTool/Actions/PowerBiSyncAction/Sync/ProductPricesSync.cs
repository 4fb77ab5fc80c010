using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

/// <summary>
/// Mirrors per-product sales PRICES from SAPERA into dim_product_prices.
///
/// Two sources, merged:
///   1. <c>SalesPrices</c>                 — per product (variant_id = NULL).
///   2. <c>ProductVariantSalesPrices</c>   — per variant.
/// Merge strategy: both sources go into the same table, but ProductVariantSalesPrices.Id is NEGATED
/// so that a product row and a variant row with the same source Id do not collide on the id column.
/// Same convention as price preferences.
///
/// Incremental strategy: find products with UpdatedAt >= last sync, DELETE their rows from the
/// dimension (by product_id, either source), then re-insert each table's current rows for those products.
/// First run (last_sync_at = MinValue): full replace (TRUNCATE + bulk copy, chunked by id).
/// </summary>
internal class ProductPricesSync : BasePowerBiSync
{
	public override string EntityName => "dim_product_prices";

	// Rows per page in the first-run full copy.
	private const int ChunkSize = 50000;

	public ProductPricesSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
		: base(ctx, stateManager) { }

	public override int Sync()
	{
		// ── FIRST RUN: full replace ──────────────────────────────────────────────
		DateTimeOffset lastSync = StateManager.GetLastSyncAt(EntityName);
		if (lastSync == DateTimeOffset.MinValue)
		{
			Log("Querying product/variant sales prices (full replace, first run)...");
			int catalogRows;
			int variantRows;
			// The truncate runs on its own connection before any copy. If a later chunk fails, the
			// table is left partly filled until the next successful run.
			using (SqlConnection azureConn = OpenAzureSql())
				Execute(azureConn, "TRUNCATE TABLE dim_product_prices");
			// Copy in ChunkSize-row pages keyed on Id; each page is written before the next one is read.
			catalogRows = InsertInChunks(BuildProductSql(), "product prices", negateIdForCursor: false);
			variantRows = InsertInChunks(BuildVariantSql(), "variant prices", negateIdForCursor: true);
			int total = catalogRows + variantRows;
			Log($"Replaced {total} product prices ({catalogRows} product-level, {variantRows} variant-level).");
			return total;
		}

		// ── INCREMENTAL: products changed since last run ─────────────────────────
		Log("Querying changed products for price sync (" + SinceText(lastSync) + ")...");
		// The same inclusive UpdatedAt filter is used as for preferences; prices changed without
		// touching the product's UpdatedAt are missed.
		List<int> changed = GetChangedProductIds(lastSync);

		if (changed.Count == 0)
		{
			Log("No price changes.");
			return 0;
		}

		Log($"{changed.Count} products changed — resyncing their prices...");
		using var azure = OpenAzureSql();
		// The delete comes before staging is read, so any failure after this point leaves these
		// products without price rows until the next run.
		DeletePricesForProducts(azure, changed);
		DataTable productStaging = BuildProductStaging(changed);
		DataTable variantStaging = BuildVariantStaging(changed);
		int copied = 0;
		// Empty staging tables are skipped so no upsert call is made for them.
		if (productStaging.Rows.Count > 0) copied += BulkUpsert(azure, productStaging, "dim_product_prices", keyColumn: "id");
		if (variantStaging.Rows.Count > 0) copied += BulkUpsert(azure, variantStaging, "dim_product_prices", keyColumn: "id");
		return copied;
	}

	/// <summary>
	/// Gets IDs of products whose UpdatedAt is at or after the last sync.
	/// </summary>
	private List<int> GetChangedProductIds(DateTimeOffset lastSync)
	{
		List<int> ids = new List<int>();
		string sql = $"SELECT Id FROM {T("Inventory", "Products")} WHERE UpdatedAt >= @lastSync";
		using (SqlConnection saperaConn = OpenSapera())
		using (SqlCommand cmd = new SqlCommand(sql, saperaConn))
		{
			cmd.CommandTimeout = 120;
			cmd.Parameters.Add("@lastSync", SqlDbType.DateTimeOffset).Value = lastSync;
			using (SqlDataReader reader = cmd.ExecuteReader())
			while (reader.Read())
				ids.Add(reader.GetInt32(0));
		}
		return ids;
	}

	/// <summary>
	/// Removes the existing rows (product- and variant-level) of each changed product, so the
	/// re-insert replaces them rather than duplicating. Keyed on product_id alone, so variant rows
	/// that no longer exist in the source are cleared too. Ids go in as an IN-list, 1000 per batch.
	/// </summary>
	private void DeletePricesForProducts(SqlConnection azure, List<int> productIds)
	{
		const int BatchSize = 1000;
		for (int i = 0; i < productIds.Count; i += BatchSize)
		{
			string idList = string.Join(",", productIds.GetRange(i, Math.Min(BatchSize, productIds.Count - i)));
			Execute(azure, $"DELETE FROM dim_product_prices WHERE product_id IN ({idList})");
		}
	}

	/// <summary>
	/// Re-reads the product-level price rows for the changed products only — the same shape the
	/// full replace produces, just never the whole table.
	/// </summary>
	private DataTable BuildProductStaging(List<int> productIds)
	{
		DataTable dt = BuildSchema();
		using (SqlConnection saperaConn = OpenSapera())
		for (int i = 0; i < productIds.Count; i += 1000)
		{
			string idList = string.Join(",", productIds.GetRange(i, Math.Min(1000, productIds.Count - i)));
			string sql = $@"
				SELECT
					sp.Id,
					sp.ProductId,
					CAST(NULL AS INT)            AS VariantId,
					sp.OrganizationalUnitId,
					sp.SalesPriceTypeId,
					sp.Amount,
					sp.Quantity,
					sp.IsApplicable,
					sp.UpdatedInfo_ModifiedAt
				FROM {T("Inventory", "SalesPrices")} sp
				WHERE sp.ProductId IN ({idList})";
			using (SqlCommand cmd = new SqlCommand(sql, saperaConn))
			{
				cmd.CommandTimeout = 300;
				using (SqlDataReader reader = cmd.ExecuteReader())
					LoadByOrdinal(dt, reader);
			}
		}
		return dt;
	}

	private DataTable BuildVariantStaging(List<int> productIds)
	{
		DataTable dt = BuildSchema();
		using (SqlConnection saperaConn = OpenSapera())
		for (int i = 0; i < productIds.Count; i += 1000)
		{
			string idList = string.Join(",", productIds.GetRange(i, Math.Min(1000, productIds.Count - i)));
			string sql = $@"
				SELECT
					-pvsp.Id                     AS Id,
					pv.ProductId,
					pvsp.ProductVariantId        AS VariantId,
					pvsp.OrganizationalUnitId,
					pvsp.SalesPriceTypeId,
					pvsp.Amount,
					pvsp.Quantity,
					pvsp.IsApplicable,
					pvsp.UpdatedInfo_ModifiedAt
				FROM {T("Inventory", "ProductVariantSalesPrices")} pvsp
				JOIN {T("Inventory", "ProductVariants")} pv ON pv.Id = pvsp.ProductVariantId
				WHERE pv.ProductId IN ({idList})";
			using (SqlCommand cmd = new SqlCommand(sql, saperaConn))
			{
				cmd.CommandTimeout = 300;
				using (SqlDataReader reader = cmd.ExecuteReader())
					LoadByOrdinal(dt, reader);
			}
		}
		return dt;
	}

	/// <summary>
	/// Paged chunked copy (lastId cursor):
	///   - Query returns up to ChunkSize rows with Id > lastId (ordered by Id).
	///   - After copying the chunk to Azure SQL, lastId becomes the last Id seen
	///     (un-negated when the query negates its Id).
	///   - Repeat until a chunk comes back smaller than ChunkSize.
	/// </summary>
	private int InsertInChunks(string sql, string label, bool negateIdForCursor)
	{
		int total = 0;
		// Starting at 0 relies on source Ids being positive; rows with Id <= 0 are never read.
		int lastId = 0;
		DataTable chunk;

		do
		{
			chunk = BuildSchema();
			int lastSeenId;

			// Read chunk from SAPERA with current lastId cursor
			using (SqlConnection saperaConn = OpenSapera())
			using (SqlCommand cmd = new SqlCommand(sql, saperaConn))
			{
				cmd.CommandTimeout = 600;
				cmd.Parameters.Add("@lastId", SqlDbType.Int).Value = lastId;
				using (SqlDataReader reader = cmd.ExecuteReader())
					LoadByOrdinal(chunk, reader);
			}

			if (chunk.Rows.Count == 0)
				break;

			// The last row has the highest Id, because both queries ORDER BY Id.
			lastSeenId = (int)chunk.Rows[chunk.Rows.Count - 1][0];   // column [0] is 'id'
			// Variant queries emit -Id but filter on the raw Id. For example, a last row of -120
			// gives cursor 120, and the next page reads pvsp.Id > 120.
			lastId = negateIdForCursor ? -lastSeenId : lastSeenId;

			using (SqlConnection azure = OpenAzureSql())
			using (SqlBulkCopy bulk = new SqlBulkCopy(azure))
			{
				bulk.DestinationTableName = "dim_product_prices";
				bulk.BulkCopyTimeout = 600;
				// Columns are mapped by position to target columns named after the staging
				// columns, so the staging names must match dim_product_prices.
				for (int i = 0; i < chunk.Columns.Count; i++)
					bulk.ColumnMappings.Add(i, chunk.Columns[i].ColumnName);
				bulk.WriteToServer(chunk);
			}

			total += chunk.Rows.Count;
			Log($"  {label}: {total:N0} rows...");
		}
		while (chunk.Rows.Count >= ChunkSize);

		return total;
	}

	/// <summary>
	/// Builds the SQL for fetching a chunk of product-level prices (SalesPrices table).
	/// Returns TOP ChunkSize rows WHERE Id > @lastId, ORDER BY Id.
	/// Product-level rows have variant_id = NULL; SalesPrices.Id is not negated.
	/// </summary>
	private string BuildProductSql()
	{
		// The JOIN and ORDER BY only keep paging correct while the cursor column is the one sorted
		// on; changing either breaks the cursor logic.
		return $@"
		SELECT TOP {ChunkSize}
			sp.Id,
			sp.ProductId,
			CAST(NULL AS INT)            AS VariantId,
			sp.OrganizationalUnitId,
			sp.SalesPriceTypeId,
			sp.Amount,
			sp.Quantity,
			sp.IsApplicable,
			sp.UpdatedInfo_ModifiedAt
		FROM {T("Inventory", "SalesPrices")} sp
		WHERE sp.Id > @lastId
		ORDER BY sp.Id";
	}

	/// <summary>
	/// Builds the SQL for fetching a chunk of variant prices (ProductVariantSalesPrices table).
	/// Returns TOP ChunkSize rows WHERE Id > @lastId, ORDER BY Id.
	///
	/// The variant Id is negated in the output so it cannot collide with product-level Ids in the
	/// shared id column; the cursor filters on the un-negated source Id (see InsertInChunks).
	/// </summary>
	private string BuildVariantSql()
	{
		return $@"
		SELECT TOP {ChunkSize}
			-pvsp.Id                     AS Id,
			pv.ProductId,
			pvsp.ProductVariantId        AS VariantId,
			pvsp.OrganizationalUnitId,
			pvsp.SalesPriceTypeId,
			pvsp.Amount,
			pvsp.Quantity,
			pvsp.IsApplicable,
			pvsp.UpdatedInfo_ModifiedAt
		FROM {T("Inventory", "ProductVariantSalesPrices")} pvsp
		JOIN {T("Inventory", "ProductVariants")} pv ON pv.Id = pvsp.ProductVariantId
		WHERE pvsp.Id > @lastId
		ORDER BY pvsp.Id";
	}

	/// <summary>
	/// Shared staging-table schema. The nine data columns ordinally match the SELECT column order in
	/// both BuildProductSql and BuildVariantSql; the bulk copy maps by position, so the column NAMES
	/// must stay aligned with that order too.
	/// </summary>
	private static DataTable BuildSchema()
	{
		// Column types must accept the reader values: Amount and Quantity as decimal, and
		// UpdatedInfo_ModifiedAt as DateTimeOffset.
		return new DataTable
		{
			Columns =
			{
				{ "id",                  typeof(int) },
				{ "product_id",          typeof(int) },
				{ "variant_id",          typeof(int) },
				{ "ou_id",               typeof(int) },
				{ "sales_price_type_id", typeof(int) },
				{ "amount",              typeof(decimal) },
				{ "quantity",            typeof(decimal) },
				{ "is_applicable",       typeof(bool) },
				{ "updated_at",          typeof(DateTimeOffset) },
			},
		};
	}
}
