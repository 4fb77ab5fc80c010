/*
 * Copies product categories from the SAPERA database into two Azure SQL tables, replacing each
 * table in full. Sync first reads every category into a staging table, together with the account
 * setup of one representative department. It bulk-replaces dim_product_categories with that
 * staging table. It then reads the setup rows of the accessible departments and bulk-replaces
 * dim_product_category_ou, using the same Azure connection. Each read opens its own SAPERA
 * connection, and Sync reports only the category row count.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction.Sync;

internal class ProductCategoriesSync : BasePowerBiSync
{
	public override string EntityName => "dim_product_categories";

	public ProductCategoriesSync(PowerBiSyncContext ctx, SyncStateManager stateManager)
		: base(ctx, stateManager) { }

	/// <summary>
	/// Returns the number of category rows written; the per-department row count is logged but not
	/// added.
	/// </summary>
	public override int Sync()
	{
		Log("Querying product categories (full replace)...");

		DataTable staging = BuildStaging();
		// With no categories in SAPERA the method returns before opening Azure SQL, so neither
		// table is touched and the per-department config is not refreshed either.
		if (staging.Rows.Count == 0)
		{
			Log("No product categories found.");
			return 0;
		}

		Log($"Fetched {staging.Rows.Count} product categories — replacing...");

		// One Azure SQL connection is shared by the dimension replace and the per-department config replace.
		using SqlConnection azure = OpenAzureSql();

		int rows = BulkReplace(azure, staging, "dim_product_categories");
		int perOu = SyncPerOuConfig(azure);
		Log($"{perOu} kategori-opsætninger pr. afdeling.");

		return rows;
	}

	/// <summary>
	/// Flat category attributes plus the account setup of one representative department per category.
	/// Real departments are preferred; department -1 ('Root') is used only when no other department exists.
	/// </summary>
	private DataTable BuildStaging()
	{
		// Columns are declared in the same order as the SELECT list, because the loop below adds
		// each row's values by position.
		DataTable dt = new DataTable();
		dt.Columns.Add("id", typeof(int));
		dt.Columns.Add("display_name", typeof(string));
		dt.Columns.Add("identifier", typeof(string));
		dt.Columns.Add("parent_category_id", typeof(int));
		dt.Columns.Add("addition_stock_account", typeof(int));
		dt.Columns.Add("subtraction_stock_account", typeof(int));
		dt.Columns.Add("cost_of_sales_account", typeof(int));
		dt.Columns.Add("is_auto_book_stock_allowed", typeof(bool));
		dt.Columns.Add("sales_account", typeof(int));
		dt.Columns.Add("discount_account", typeof(int));
		dt.Columns.Add("used_sales_account", typeof(int));

		// OUTER APPLY keeps categories that have no unarchived department record; their account
		// columns come back NULL. Each account prefers the Used number over the plain one through
		// COALESCE, and NULLIF turns a resulting 0 into NULL: Used NULL with plain 4000 gives
		// 4000, and plain 0 with Used NULL gives NULL. With departments -1, 3 and 7, the CASE puts
		// 3 and 7 in group 0 and -1 in group 1, so TOP 1 picks 3; with only -1 present it picks
		// -1.
		string sql = $@"
			SELECT
				pc.Id,
				pc.DisplayName,
				pc.Identifier,
				pc.ParentCategoryId,
				cfg.addition_stock_account,
				cfg.subtraction_stock_account,
				cfg.cost_of_sales_account,
				cfg.is_auto_book_stock_allowed,
				cfg.sales_account,
				cfg.discount_account,
				cfg.used_sales_account
			FROM {T("Inventory", "ProductCategories")} pc
			OUTER APPLY (
				SELECT TOP 1
					NULLIF(COALESCE(p.UsedAdditionStockAccountNumber, p.AdditionStockAccountNumber), 0)         AS addition_stock_account,
					NULLIF(COALESCE(p.UsedSubstractionStockAccountNumber, p.SubstractionStockAccountNumber), 0) AS subtraction_stock_account,
					NULLIF(COALESCE(p.UsedCostOfSalesAccountNumber, p.CostOfSalesAccountNumber), 0)             AS cost_of_sales_account,
					p.IsAutoBookStockAllowed                                                                    AS is_auto_book_stock_allowed,
					NULLIF(COALESCE(p.UsedSalesAccountNumber, p.SalesAccountNumber), 0)                         AS sales_account,
					NULLIF(p.DiscountAccountNumber, 0)                                                          AS discount_account,
					NULLIF(p.UsedSalesAccountNumber, 0)                                                         AS used_sales_account
				FROM {T("Inventory", "ProductCategoryPropsRecords")} r
				JOIN {T("Inventory", "ProductCategoryProps")} p ON p.Id = r.ItemId
				-- Department -1 ('Root') is a pseudo-department with placeholder setup (e.g. account 999999 and
				-- auto-booking turned off). Because -1 is the lowest id, it won the representative slot
				-- for EVERY category, and the DW therefore reported the placeholder as the truth everywhere.
				-- Verified at gardetixmc: 138 of 155 categories had Root=0 while all real
				-- departments had 1. Only real departments may be the representative.
				-- Department -1 ('Root') is, for multi-department customers, a pseudo-department with placeholder setup
				-- (e.g. account 999999 and auto-booking turned off). Because -1 is the lowest id, it won the
				-- representative slot for EVERY category, so the DW reported the placeholder as the truth
				-- everywhere (verified at gardetixmc: 138 of 155 categories had Root=0 while all real
				-- departments had 1). But for some customers Root is the ONLY department, so it must NOT be
				-- filtered away — it should merely be the last choice. Real departments are therefore sorted first.
				WHERE r.ProductCategoryId = pc.Id AND r.IsArchived = 0
				ORDER BY CASE WHEN r.OrganizationalUnitId > 0 THEN 0 ELSE 1 END, r.OrganizationalUnitId
			) cfg";

		using SqlConnection saperaConn = OpenSapera();
		using SqlCommand cmd = new SqlCommand(sql, saperaConn);
		// Timeout is in seconds.
		cmd.CommandTimeout = 120;
		using SqlDataReader reader = cmd.ExecuteReader();

		// Yields one row per category, because the OUTER APPLY returns at most one config row for
		// each.
		while (reader.Read())
		{
			// Id at ordinal 0 is read without a null check; every other nullable value becomes
			// DBNull.Value when the reader reports NULL.
			dt.Rows.Add(
				reader.GetInt32(0),
				DbVal(reader.IsDBNull(1) ? null : reader.GetString(1)),            // display_name
				DbVal(reader.IsDBNull(2) ? null : reader.GetString(2)),            // identifier
				reader.IsDBNull(3) ? DBNull.Value : reader.GetInt32(3),            // parent_category_id
				reader.IsDBNull(4) ? DBNull.Value : reader.GetInt32(4),            // addition_stock_account
				reader.IsDBNull(5) ? DBNull.Value : reader.GetInt32(5),            // subtraction_stock_account
				reader.IsDBNull(6) ? DBNull.Value : reader.GetInt32(6),            // cost_of_sales_account
				reader.IsDBNull(7) ? DBNull.Value : reader.GetBoolean(7),          // is_auto_book_stock_allowed
				reader.IsDBNull(8) ? DBNull.Value : reader.GetInt32(8),            // sales_account
				reader.IsDBNull(9) ? DBNull.Value : reader.GetInt32(9),            // discount_account
				reader.IsDBNull(10) ? DBNull.Value : reader.GetInt32(10)           // used_sales_account
			);
		}

		return dt;
	}

	/// <summary>
	/// Full replace of the per-department account config for the accessible departments. Uses the same
	/// Azure SQL connection as the dimension replace: see Sync(). Returns the number of rows copied.
	/// </summary>
	private int SyncPerOuConfig(SqlConnection azure)
	{
		// Same account columns as the category staging table, but one row per unarchived
		// category-department record instead of a single representative.
		DataTable dt = new DataTable();
		dt.Columns.Add("category_id", typeof(int));
		dt.Columns.Add("ou_id", typeof(int));
		dt.Columns.Add("addition_stock_account", typeof(int));
		dt.Columns.Add("subtraction_stock_account", typeof(int));
		dt.Columns.Add("cost_of_sales_account", typeof(int));
		dt.Columns.Add("is_auto_book_stock_allowed", typeof(bool));
		dt.Columns.Add("sales_account", typeof(int));
		dt.Columns.Add("discount_account", typeof(int));
		dt.Columns.Add("used_sales_account", typeof(int));

		// The department filter is a comma-joined IN-list built from Ctx.AccessibleOuIds, not a
		// parameter; ids 2 and 5 give IN (2,5). The nine selected columns match the table above
		// position by position, and the rows are loaded by ordinal.
		string sql = $@"
			SELECT
				r.ProductCategoryId,
				r.OrganizationalUnitId,
				NULLIF(COALESCE(p.UsedAdditionStockAccountNumber, p.AdditionStockAccountNumber), 0),
				NULLIF(COALESCE(p.UsedSubstractionStockAccountNumber, p.SubstractionStockAccountNumber), 0),
				NULLIF(COALESCE(p.UsedCostOfSalesAccountNumber, p.CostOfSalesAccountNumber), 0),
				p.IsAutoBookStockAllowed,
				NULLIF(COALESCE(p.UsedSalesAccountNumber, p.SalesAccountNumber), 0),
				NULLIF(p.DiscountAccountNumber, 0),
				NULLIF(p.UsedSalesAccountNumber, 0)
			FROM {T("Inventory", "ProductCategoryPropsRecords")} r
			JOIN {T("Inventory", "ProductCategoryProps")} p ON p.Id = r.ItemId
			WHERE r.IsArchived = 0
			  AND r.OrganizationalUnitId IN ({string.Join(",", Ctx.AccessibleOuIds)})";

		// This SAPERA connection is closed when the using block ends, before the bulk replace runs
		// on the caller's Azure connection.
		using (SqlConnection saperaConn = OpenSapera())
		using (SqlCommand cmd = new SqlCommand(sql, saperaConn))
		{
			// Allows 300 seconds, more than the 120 given to the category query.
			cmd.CommandTimeout = 300;
			using (SqlDataReader reader = cmd.ExecuteReader())
				LoadByOrdinal(dt, reader);
		}

		// The count returned here reaches Sync, which only logs it.
		return BulkReplace(azure, dt, "dim_product_category_ou");
	}
}
