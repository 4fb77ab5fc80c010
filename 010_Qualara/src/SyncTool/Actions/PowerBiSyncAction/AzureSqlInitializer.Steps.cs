/*
 * Creates, migrates, refills and tears down the Azure SQL reporting schema, and fills the tenant
 * row that the welcome greeting reads. Each public method opens its own connection from the
 * connection string in the shared context `_ctx`, with its progress callback and cancellation
 * token, runs one or more T-SQL batches through `Execute`, and disposes the connection on exit.
 * `EnsureSchema` builds the tables that the other methods read and write, such as `dim_products`,
 * `fact_task_worklogs` and `dim_tenant`, so it has to succeed before they run. `PopulateTenant`
 * also reads the separate source database through `_ctx.SaperaConnectionString` to pick a display
 * name. It tries two lookups before falling back to the tenant id.
 */
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

internal partial class AzureSqlInitializer
{
	/// <summary>
	/// Every public method later reads connection strings, fiscal settings, the progress callback
	/// and the cancellation token from the stored context.
	/// </summary>
	public AzureSqlInitializer(PowerBiSyncContext ctx)
	{
		_ctx = ctx;
	}

	/// <summary>
	/// Runs each batch in turn on one open connection. A batch that throws stops all later steps.
	/// The order matters: every migration comes after the create it alters. `PopulateDimDate` runs
	/// before the fiscal migration, whose rebuild probe reads existing `dim_date` rows. The index
	/// batches follow the table creates they index.
	/// </summary>
	public void EnsureSchema()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, CreateSyncState);
		Execute(conn, MigrateAddSyncStatus);
		Execute(conn, MigrateWidenSyncStatus);
		Execute(conn, CreateDimOrgUnits);
		Execute(conn, CreateDimActors);
		Execute(conn, CreateDimAccounts);
		Execute(conn, CreateDimDwMeta);
		Execute(conn, CreateDimAccountGroups);
		Execute(conn, CreateBridgeAccountGroupAccounts);
		Execute(conn, CreateDimProducts);
		Execute(conn, CreateDimProductVariants);
		Execute(conn, CreateDimProductInstances);
		Execute(conn, CreateDimProductSuppliers);
		Execute(conn, CreateDimProductCategories);
		Execute(conn, CreateDimSearchTags);
		Execute(conn, CreateBridgeProductSearchTags);
		Execute(conn, CreateDimCashRegisters);
		Execute(conn, CreateDimSalesOrderTypes);
		Execute(conn, CreateDimStockLocations);
		Execute(conn, CreateDimEmployees);
		Execute(conn, CreateDimUserOu);
		Execute(conn, CreateDimAssigneeHourProducts);
		Execute(conn, CreateFactSubscriptionForecast);
		Execute(conn, CreateDimPaymentOptions);
		Execute(conn, CreateDimActionCodes);
		Execute(conn, CreateDimSalesPriceTypes);
		Execute(conn, CreateDimProductPrices);
		Execute(conn, CreateDimProductPricePreferences);
		Execute(conn, CreateDimProductSalesPriceValues);
		Execute(conn, CreateDimPurchaseQuantitySettings);
		Execute(conn, CreateDimDate);
		Execute(conn, MigrateAddMonthLabel);
		Execute(conn, PopulateDimDate);
		Execute(conn, MigrateDanishDateNames);
		// The fiscal columns are built from the configured start month. The resolved flag decides
		// whether columns built for a different month may be dropped and recreated.
		Execute(conn, BuildDimDateFiscalMigration(_ctx.FiscalYearStartMonth, _ctx.FiscalYearStartMonthResolved));
		Execute(conn, MigrateAddProductBenchmark);
		Execute(conn, CreateBroPeriodeDato);
		Execute(conn, CreateFactFinancialEntries);
		Execute(conn, CreateFactOpenItems);
		Execute(conn, CreateFactOpenItemMovements);
		Execute(conn, MigrateAddOpenItemsAppendix);
		Execute(conn, MigrateAddOpenItemsAppendixKey);
		Execute(conn, MigrateAddOpenItemsDetailColumns);
		Execute(conn, MigrateAddFinancialEntryText);
		Execute(conn, CreateBridgeAppendixLink);
		Execute(conn, CreateDimAppendixGroup);
		Execute(conn, CreateBridgeAppendixGroupMembers);
		Execute(conn, MigrateAddAppendixGroupStatus);
		Execute(conn, MigrateAddAppendixGroupMeta);
		Execute(conn, MigrateAddAppendixGroupHint);
		Execute(conn, MigrateAddAppendixGroupValueTotals);
		Execute(conn, CreateDimProductCategoryOu);
		Execute(conn, CreateFactStockEntries);
		Execute(conn, CreateFactCostPriceAdjustments);
		Execute(conn, CreateFactStockAging);
		Execute(conn, CreateFactStockFifo);
		Execute(conn, CreateFactStockFifoEntries);
		Execute(conn, MigrateAddStockFifoDivergenceDate);
		Execute(conn, CreateFactStockFifoDaily);
		Execute(conn, MigrateAddStockFifoDailyStatus);
		Execute(conn, CreateFactSalesOrders);
		Execute(conn, CreateFactSalesOrderLines);
		Execute(conn, CreateFactTaskWorklogs);
		Execute(conn, CreateFactTasks);
		Execute(conn, MigrateAddWorklogOrderInvoiceDates);
		Execute(conn, CreateDimEmployeeNorm);
		Execute(conn, CreateFactInvoices);
		Execute(conn, CreateFactInvoiceLines);
		Execute(conn, CreateBridgePosItemSalesOrder);
		Execute(conn, CreateFactPurchaseOrders);
		Execute(conn, CreateFactPurchaseOrderLines);
		Execute(conn, CreateFactPurchaseDeliveries);
		Execute(conn, CreateFactPurchaseDeliveryLines);
		Execute(conn, CreateFactPurchaseInvoices);
		Execute(conn, CreateFactPurchaseInvoiceLines);
		Execute(conn, CreateFactQuotes);
		Execute(conn, CreateFactQuoteLines);
		Execute(conn, CreateFactPosSales);
		Execute(conn, CreateFactPosSaleLines);
		Execute(conn, CreateFactPosPayments);
		Execute(conn, CreateFactPosSettlements);
		Execute(conn, CreateFactNonStockEntries);
		Execute(conn, CreateFactBudgetEntries);
		Execute(conn, MigrateDropAbcForFiscalYear);
		Execute(conn, MigrateRegrainAggregatesPerOu);
		Execute(conn, CreateFactProductAbc);
		Execute(conn, CreateFactCustomerAbc);
		Execute(conn, CreateDimTenant);
		Execute(conn, MigrateAddTenantCreditLimit);
		Execute(conn, CreateFactInsights);
		Execute(conn, CreateFactInsightEntities);
		Execute(conn, CreateFactSupplierProducts);
		Execute(conn, CreateFactSupplierScorecard);
		// The index builds get 600 and 1800 second timeouts instead of the 120 second default in
		// `Execute`. `MigrateAddKeyProductOu` and the two appendix key migrations below get 1800
		// seconds too.
		Execute(conn, CreateIndexes, 600);
		Execute(conn, CreateColumnstoreIndexes, 1800);
		Execute(conn, MigrateAddSalesAmountExVat);
		Execute(conn, MigrateAddIsInstancePurchase);
		Execute(conn, MigrateAddAccountSumBounds);
		Execute(conn, MigrateAddOrgUnitDwMeta);
		Execute(conn, MigrateAddOpenItemsDueDays);
		Execute(conn, MigrateAddProductIsHourProduct);
		Execute(conn, MigrateAddProductKind);
		Execute(conn, MigrateAddPurchaseInvoiceLineManualAccount);
		Execute(conn, MigrateAddPurchaseInvoiceLineBookedAccount);
		Execute(conn, CreateDimManualStockAppendix);
		Execute(conn, MigrateDropProductIsWorkHours);
		Execute(conn, MigrateAddOrgUnitSupplierAndPriceOu);
		Execute(conn, MigrateAddKeyProductOu, 1800);
		Execute(conn, MigrateAddActorIdentifiers);
		Execute(conn, MigrateAddCreditorPaymentTerms);
		Execute(conn, MigrateAddStockAppendixNo);
		Execute(conn, MigrateAddStockSettledEntryId);
		Execute(conn, MigrateAddStockEffectiveDate);
		Execute(conn, MigrateAddNonStockEffectiveDate);
		Execute(conn, MigrateAddEntryActionCodeOverrides);
		Execute(conn, MigrateAddStockDraftPurchase);
		Execute(conn, MigrateAddCostPriceAdjustmentStockDraftBooked);
		Execute(conn, MigrateAddWorklogInvoicedAmounts);
		Execute(conn, MigrateAddWorklogOrderHours);
		Execute(conn, MigrateAddEmployeeNormWorklogProduct);
		Execute(conn, MigrateAddQuoteOperator);
		Execute(conn, MigrateAddWorklogTimesAndApproval);
		Execute(conn, MigrateAddWorklogHourProductAndAddress);
		Execute(conn, MigrateAddProductAggregationText);
		Execute(conn, MigrateAddKeyStockAppendix, 1800);
		Execute(conn, MigrateAddKeyAccountingAppendix, 1800);
		Execute(conn, MigrateRecreateDimAppendixLink);
		Execute(conn, CreateDimAppendixLink);
		Execute(conn, CreateDimRevenueAppendix);
		Execute(conn, MigrateAddRevenueAppendixDate);
		Execute(conn, MigrateAddCategoryAccountConfig);
		Execute(conn, MigrateAddCategorySalesAccounts);
		Execute(conn, MigrateAddAppendixLinkComment);
		Execute(conn, MigrateAddAppendixLinkCommentDetail);
		Execute(conn, MigrateAddRevenueAppendixCommentDetail);
		Execute(conn, MigrateAddRevenueAppendixStockNumbers);
		Execute(conn, MigrateDropOldSalesLinesView);
		// The realized-revenue view is generated with the server time zone id from the context.
		// The old sales-lines view is dropped on the line just before it.
		Execute(conn, BuildViewFactRealizedRevenueLines(_ctx.ServerTimeZoneId));

		// Sync-health metadata tables.
		Execute(conn, """
			IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_dim_platforms' AND schema_id = SCHEMA_ID('dbo'))
			CREATE TABLE dbo.hc_dim_platforms (
			    platform     VARCHAR(50)    NOT NULL PRIMARY KEY,
			    synced_at    DATETIMEOFFSET NOT NULL
			)
			""");
		// Unlike `hc_dim_platforms`, this table has no primary key, so nothing in the schema stops
		// duplicate tenant rows.
		Execute(conn, """
			IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_dim_tenants' AND schema_id = SCHEMA_ID('dbo'))
			CREATE TABLE dbo.hc_dim_tenants (
			    tenant       VARCHAR(100)   NOT NULL,
			    platform     VARCHAR(50)    NOT NULL,
			    schema_name  VARCHAR(100)   NOT NULL,
			    is_demo      BIT            NOT NULL,
			    is_template  BIT            NOT NULL,
			    synced_at    DATETIMEOFFSET NOT NULL
			)
			""");
		// The CREATE already includes `category`, `impact_amount` and `fix_hint`. The `COL_LENGTH`
		// checks return NULL only when a column is missing, so the ALTERs touch only tables that
		// were created without those columns.
		Execute(conn, """
			IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_health_checks' AND schema_id = SCHEMA_ID('dbo'))
			CREATE TABLE dbo.hc_health_checks (
			    id                  INT IDENTITY(1,1) PRIMARY KEY,
			    platform            VARCHAR(50)       NOT NULL,
			    tenant              VARCHAR(100)      NOT NULL,
			    organizational_unit NVARCHAR(250)     NULL,
			    check_name          VARCHAR(100)      NOT NULL,
			    problem             NVARCHAR(500)     NOT NULL,
			    severity            INT               NOT NULL,
			    related_type_1      VARCHAR(50)       NULL,
			    related_entity_1    NVARCHAR(4000)    NULL,
			    related_type_2      VARCHAR(50)       NULL,
			    related_entity_2    NVARCHAR(4000)    NULL,
			    remark              NVARCHAR(2000)    NULL,
			    synced_at           DATETIMEOFFSET    NOT NULL,
			    category            NVARCHAR(30)      NULL,
			    impact_amount       DECIMAL(19,2)     NULL,
			    fix_hint            NVARCHAR(1000)    NULL
			);
			-- category / impact_amount / fix_hint came after the table: add them to tables created before.
			IF COL_LENGTH('dbo.hc_health_checks', 'category') IS NULL
			    ALTER TABLE dbo.hc_health_checks ADD category NVARCHAR(30) NULL;
			IF COL_LENGTH('dbo.hc_health_checks', 'impact_amount') IS NULL
			    ALTER TABLE dbo.hc_health_checks ADD impact_amount DECIMAL(19,2) NULL;
			IF COL_LENGTH('dbo.hc_health_checks', 'fix_hint') IS NULL
			    ALTER TABLE dbo.hc_health_checks ADD fix_hint NVARCHAR(1000) NULL;
			""");
	}

	/// <summary>
	/// Fills the data-warehouse metadata table in one batch, allowed up to 600 seconds.
	/// </summary>
	public void PopulateDwMeta()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, PopulateDwMetaSql, 600);
	}

	/// <summary>
	/// Recomputes invoiced amounts on the task worklogs in one batch, with a 600 second timeout.
	/// </summary>
	public void RecomputeTaskWorklogInvoicedAmounts()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, RecomputeTaskWorklogInvoicedAmountsSql, 600);
	}

	/// <summary>
	/// Sets the flag on every product from current data. A product referenced by any worklog's
	/// `hour_product_id`, or listed as an assignee default in `dim_assignee_hour_products`, becomes
	/// 1. Every other product drops back to 0, so a product whose last worklog is gone loses the
	/// flag on the next run.
	/// </summary>
	public void MarkHourProducts()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		// is_hour_product → boolean, derived from actual worklog usage: the flag is recomputed wholesale each
		// run (reset + mark). Assignee default hour products count too.
		Execute(conn, """
			UPDATE dim_products SET is_hour_product = 0 WHERE is_hour_product = 1;
			UPDATE p SET is_hour_product = 1
			FROM dim_products p
			WHERE EXISTS (
			    SELECT 1 FROM fact_task_worklogs tw
			    WHERE tw.hour_product_id = p.product_id)
			   OR EXISTS (
			    SELECT 1 FROM dim_assignee_hour_products ahp
			    WHERE ahp.product_id = p.product_id);
			""", 600);
	}

	/// <summary>
	/// One batch of `DROP … IF EXISTS`, so it can be rerun on a partly dropped schema. The two
	/// views are removed with `DROP VIEW` among the tables.
	/// </summary>
	public void DropAll()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, """
			DROP TABLE IF EXISTS hc_health_checks;
			DROP TABLE IF EXISTS hc_dim_tenants;
			DROP TABLE IF EXISTS hc_dim_platforms;
			DROP TABLE IF EXISTS dim_appendix_link;
			DROP TABLE IF EXISTS bridge_appendix_group_members;
			DROP TABLE IF EXISTS bridge_appendix_link;
			DROP TABLE IF EXISTS dim_appendix_group;
			DROP TABLE IF EXISTS dim_revenue_appendix;
			DROP TABLE IF EXISTS fact_product_abc;
			DROP TABLE IF EXISTS fact_customer_abc;
			DROP TABLE IF EXISTS fact_insights;
			DROP TABLE IF EXISTS fact_insight_entities;
			DROP TABLE IF EXISTS fact_supplier_scorecard;
			DROP TABLE IF EXISTS fact_supplier_products;
			DROP TABLE IF EXISTS dim_tenant;
			DROP TABLE IF EXISTS fact_subscription_forecast;
			DROP TABLE IF EXISTS fact_stock_aging;
			DROP TABLE IF EXISTS fact_stock_fifo_daily;
			DROP TABLE IF EXISTS fact_stock_fifo_entries;
			DROP TABLE IF EXISTS fact_stock_fifo;
			DROP VIEW  IF EXISTS fact_realized_revenue_lines;
			DROP VIEW  IF EXISTS fact_sales_lines;
			DROP TABLE IF EXISTS bro_periode_dato;
			DROP TABLE IF EXISTS dim_date;
			DROP TABLE IF EXISTS dim_purchase_quantity_settings;
			DROP TABLE IF EXISTS dim_product_price_preferences;
			DROP TABLE IF EXISTS dim_product_prices;
			DROP TABLE IF EXISTS dim_product_sales_price_values;
			DROP TABLE IF EXISTS dim_sales_price_types;
			DROP TABLE IF EXISTS dim_action_codes;
			DROP TABLE IF EXISTS dim_payment_options;
			DROP TABLE IF EXISTS dim_user_ou;
			DROP TABLE IF EXISTS dim_assignee_hour_products;
			DROP TABLE IF EXISTS dim_employee_norm;
			DROP TABLE IF EXISTS dim_employees;
			DROP TABLE IF EXISTS dim_stock_locations;
			DROP TABLE IF EXISTS fact_task_worklogs;
			DROP TABLE IF EXISTS fact_tasks;
			DROP TABLE IF EXISTS fact_quote_lines;
			DROP TABLE IF EXISTS fact_quotes;
			DROP TABLE IF EXISTS fact_budget_entries;
			DROP TABLE IF EXISTS fact_pos_payments;
			DROP TABLE IF EXISTS fact_pos_sale_lines;
			DROP TABLE IF EXISTS fact_pos_settlements;
			DROP TABLE IF EXISTS fact_pos_sales;
			DROP TABLE IF EXISTS fact_non_stock_entries;
			DROP TABLE IF EXISTS fact_purchase_invoice_lines;
			DROP TABLE IF EXISTS fact_purchase_invoices;
			DROP TABLE IF EXISTS fact_purchase_delivery_lines;
			DROP TABLE IF EXISTS fact_purchase_deliveries;
			DROP TABLE IF EXISTS fact_purchase_order_lines;
			DROP TABLE IF EXISTS fact_purchase_orders;
			DROP TABLE IF EXISTS fact_invoice_lines;
			DROP TABLE IF EXISTS fact_invoices;
			DROP TABLE IF EXISTS fact_sales_order_lines;
			DROP TABLE IF EXISTS fact_sales_orders;
			DROP TABLE IF EXISTS fact_open_items;
			DROP TABLE IF EXISTS fact_open_item_movements;
			DROP TABLE IF EXISTS dim_manual_stock_appendix;
			DROP TABLE IF EXISTS bridge_pos_item_sales_order;
			DROP TABLE IF EXISTS fact_financial_entries;
			DROP TABLE IF EXISTS fact_cost_price_adjustments;
			DROP TABLE IF EXISTS fact_stock_entries;
			DROP TABLE IF EXISTS dim_product_suppliers;
			DROP TABLE IF EXISTS dim_sales_order_types;
			DROP TABLE IF EXISTS dim_product_category_ou;
			DROP TABLE IF EXISTS dim_product_categories;
			DROP TABLE IF EXISTS dim_cash_registers;
			DROP TABLE IF EXISTS dim_product_instances;
			DROP TABLE IF EXISTS dim_product_variants;
			DROP TABLE IF EXISTS bridge_product_search_tags;
			DROP TABLE IF EXISTS dim_search_tags;
			DROP TABLE IF EXISTS dim_products;
			DROP TABLE IF EXISTS dim_actors;
			DROP TABLE IF EXISTS bridge_account_group_accounts;
			DROP TABLE IF EXISTS dim_account_groups;
			DROP TABLE IF EXISTS dim_accounts;
			DROP TABLE IF EXISTS dim_dw_meta;
			DROP TABLE IF EXISTS dim_meta;
			DROP TABLE IF EXISTS dim_org_units;
			DROP TABLE IF EXISTS sync_state;
			""");
	}

	/// <summary>
	/// `TruncateAllStatements` is split on semicolons, then trimmed, and empty pieces are dropped.
	/// No single statement in it may therefore contain a semicolon. Cancellation is checked before
	/// each statement, so a cancel stops between statements and not inside one.
	/// </summary>
	public void TruncateAll()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		foreach (var stmt in TruncateAllStatements.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			_ctx.CancellationToken.ThrowIfCancellationRequested();
			// The prefix match ignores case, and the slice takes the rest verbatim. For example,
			// "DELETE FROM fact_stock_entries" yields the table "fact_stock_entries", which is
			// then emptied 50,000 rows per loop until `@@ROWCOUNT` is 0, within one 3600 second
			// command.
			if (stmt.StartsWith("DELETE FROM ", StringComparison.OrdinalIgnoreCase))
			{
				// DELETE TOP in chunks instead of one large DELETE.
				var table = stmt["DELETE FROM ".Length..];
				_ctx.ReportProgress?.Invoke($"Emptying {table}...");
				Execute(conn, $"WHILE 1 = 1 BEGIN DELETE TOP (50000) FROM {table}; IF @@ROWCOUNT = 0 BREAK; END", 3600);
			}
			else
			{
				// Any statement that is not a DELETE, such as a TRUNCATE, runs unchanged with a
				// 600 second timeout.
				Execute(conn, stmt, 600);
			}
		}
	}

	/// <summary>
	/// The connection must already be open. Runs the batch as a non-query with the given timeout,
	/// 120 seconds by default, and disposes the command. Errors from SQL Server propagate to the
	/// caller.
	/// </summary>
	private static void Execute(SqlConnection conn, string sql, int timeoutSeconds = 120)
	{
		using var cmd = new SqlCommand(sql, conn) { CommandTimeout = timeoutSeconds };
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Rebuilds the product ABC table in one 600 second batch.
	/// </summary>
	public void RecomputeProductAbc()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, RecomputeProductAbcSql, 600);
	}

	/// <summary>
	/// The thresholds go in as SQL parameters, not as text in the query. The seller percentage is
	/// converted to a decimal fraction, so 25 becomes 0.25. The batch may run for up to 1800
	/// seconds.
	/// </summary>
	public void RecomputeInsights(int stockAgeMonths, int debtorOverdueDays, int missingSellerPct)
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		using var cmd = new SqlCommand(RecomputeInsightsSql, conn) { CommandTimeout = 1800 };
		cmd.Parameters.AddWithValue("@stockMonths", stockAgeMonths);
		cmd.Parameters.AddWithValue("@debtorDays", debtorOverdueDays);
		cmd.Parameters.AddWithValue("@sellerPct", missingSellerPct / 100.0m);
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Recomputes the supplier-products fact in one 600 second batch.
	/// </summary>
	public void RecomputeSupplierProducts()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, RecomputeSupplierProductsSql, 600);
	}

	/// <summary>
	/// Recomputes the supplier scorecard in one 600 second batch.
	/// </summary>
	public void RecomputeSupplierScorecard()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, RecomputeSupplierScorecardSql, 600);
	}

	/// <summary>
	/// Both lookups return null on failure, so the chain always ends with a name. The final `""`
	/// covers a null tenant id. TRUNCATE followed by INSERT leaves exactly one row. A null credit
	/// limit is stored as SQL NULL.
	/// </summary>
	public void PopulateTenant()
	{
		// The welcome greeting reads dim_tenant.tenant_name.
		// Priority: the organizational unit's name; tenant catalog name; tenant id.
		var tenantName = ResolveOrganizationalUnitName()
			?? ResolveTenantsName()
			?? _ctx.SaperaTenantId
			?? "";

		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		using var cmd = new SqlCommand(
			"TRUNCATE TABLE dim_tenant; INSERT INTO dim_tenant (tenant_name, credit_limit) VALUES (@t, @cl);", conn);
		cmd.Parameters.AddWithValue("@t", (object?)tenantName ?? DBNull.Value);
		cmd.Parameters.AddWithValue("@cl", (object?)_ctx.CreditLimit ?? DBNull.Value);
		cmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Doubles each `]` so that the value can sit inside a bracketed identifier without closing it.
	/// A null value passes through and interpolates as nothing.
	/// </summary>
	private static string? EscapeIdentifierPart(string? value) => value?.Replace("]", "]]");

	/// <summary>
	/// Builds a database name of the form `Qualara#platform#branch#Actors` with the schema
	/// `Tenant_&lt;id&gt;`. It picks a non-deleted actor that holds the `OrganizationalUnit` role,
	/// represents one of the accessible units, and has a non-blank organization name.
	/// </summary>
	private string? ResolveOrganizationalUnitName()
	{
		// With no accessible units, the IN list would be empty, so the lookup is skipped.
		if (_ctx.AccessibleOuIds.Count == 0)
		{
			return null;
		}
		try
		{
			var plugin = $"Qualara#{EscapeIdentifierPart(_ctx.SaperaPlatform)}#{EscapeIdentifierPart(_ctx.SaperaBranch)}#Actors";
			var dataSchema = $"[{plugin}].[Tenant_{EscapeIdentifierPart(_ctx.SaperaTenantId)}]";
			var sql = $"""
				SELECT TOP 1 org.OrganizationName
				FROM {dataSchema}.[Actors] a
				JOIN {dataSchema}.[ActorToRoles] atr ON atr.ActorId = a.Id
				JOIN {dataSchema}.[Roles] r ON r.Id = atr.RoleId AND r.SystemName = 'OrganizationalUnit'
				JOIN {dataSchema}.[OrganizationFieldsets] org ON org.Id = a.Id
				WHERE a.RepresentativeOfOrganizationalUnitId IN ({string.Join(",", _ctx.AccessibleOuIds)})
				  AND a.DeleteInfo_At IS NULL
				  AND NULLIF(LTRIM(RTRIM(org.OrganizationName)), '') IS NOT NULL
				ORDER BY a.RepresentativeOfOrganizationalUnitId, a.Id
				""";
			using var saperaConn = new SqlConnection(_ctx.SaperaConnectionString);
			// Opened with a plain `Open()`, not through `SqlResilience`. Any connection or query
			// failure lands in the catch below.
			saperaConn.Open();
			using var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 60 };
			// The ORDER BY makes the pick repeatable: the lowest unit id wins, then the lowest
			// actor id. A NULL or blank result counts as not found.
			if (cmd.ExecuteScalar() is string name && !string.IsNullOrWhiteSpace(name))
			{
				return name.Trim();
			}
		}
		catch (Exception ex)
		{
			// The failure is reported through the progress callback, and null lets
			// `PopulateTenant` try the tenant catalog next.
			_ctx.ReportProgress?.Invoke($"Could not resolve organizational unit name for the welcome greeting ({ex.Message}) — falling back to the tenant name.");
		}
		return null;
	}

	private string? ResolveTenantsName()
	{
		// The catalog is keyed by an integer id, so a tenant id such as "abc" skips the lookup
		// entirely.
		if (!int.TryParse(_ctx.SaperaTenantId, out var id))
		{
			return null;
		}
		try
		{
			// The id goes in as a parameter. Only the platform and branch, escaped, are embedded
			// in the database name.
			var sql = $"SELECT Name FROM [Qualara#{EscapeIdentifierPart(_ctx.SaperaPlatform)}#{EscapeIdentifierPart(_ctx.SaperaBranch)}#ApplicationBuilder].dbo.Tenants WHERE Id = @id";
			using var saperaConn = new SqlConnection(_ctx.SaperaConnectionString);
			saperaConn.Open();
			using var cmd = new SqlCommand(sql, saperaConn) { CommandTimeout = 60 };
			cmd.Parameters.AddWithValue("@id", id);
			if (cmd.ExecuteScalar() is string name && !string.IsNullOrWhiteSpace(name))
			{
				return name.Trim();
			}
		}
		catch
		{
			// Tenant catalog not readable for this connection — the caller falls back to the tenant id.
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the customer ABC table in one 600 second batch.
	/// </summary>
	public void RecomputeCustomerAbc()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, RecomputeCustomerAbcSql, 600);
	}

	/// <summary>
	/// Fiscal-year columns on dim_date.
	/// fiscal_year / fiscal_period / fiscal_quarter / fiscal_year_label are PERSISTED computed columns over
	/// the calendar month of [date]. fiscal_year_label is 'YYYY/YYYY+1', or the plain 'YYYY' for a January start.
	/// When rebuilding is allowed and the existing columns were built for another start month, they are
	/// dropped first and added again with the current start month.
	/// </summary>
	private static string BuildDimDateFiscalMigration(int startMonth, bool canRebuild)
	{
		// Worked example with `m` = 4. For 2024-02-15, the year is 2023, the period is
		// ((2-4+12)%12)+1 = 11, the quarter is (10/3)+1 = 4, and the label is '2023/2024'. For
		// 2024-04-01, the year is 2024, the period and quarter are 1, and the label is
		// '2024/2025'. With `m` = 1, the period equals the calendar month.
		var m = startMonth;
		var yearExpr = $"CASE WHEN MONTH([date]) >= {m} THEN YEAR([date]) ELSE YEAR([date]) - 1 END";
		var periodExpr = $"((MONTH([date]) - {m} + 12) % 12) + 1";
		var quarterExpr = $"(((MONTH([date]) - {m} + 12) % 12) / 3) + 1";
		var labelExpr = m == 1
			? "CAST(YEAR([date]) AS NVARCHAR(9))"
			: $"CAST(({yearExpr}) AS NVARCHAR(4)) + '/' + CAST((CASE WHEN MONTH([date]) >= {m} THEN YEAR([date]) + 1 ELSE YEAR([date]) END) AS NVARCHAR(4))";

		// The rebuild probe runs in the same batch as the column migration.
		var rebuild = !canRebuild ? "" : $"""
			DECLARE @builtStartMonth INT;
			IF EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_date') AND name = 'fiscal_period')
				EXEC sp_executesql
					N'SELECT TOP 1 @m = MONTH([date]) FROM dim_date WHERE fiscal_period = 1',
					N'@m INT OUTPUT',
					@m = @builtStartMonth OUTPUT;

			IF @builtStartMonth IS NOT NULL AND @builtStartMonth <> {m}
				ALTER TABLE dim_date DROP COLUMN IF EXISTS fiscal_year_label, fiscal_quarter, fiscal_period, fiscal_year;

			""";
		// The probe reads the month of any row with `fiscal_period` 1, which is the start month
		// the columns were built with. It runs through `sp_executesql` so the batch still compiles
		// while that column is absent. An empty `dim_date` gives NULL and no rebuild. After a
		// drop, the IF NOT EXISTS checks add all four columns again with `m`. When `canRebuild` is
		// false, existing columns are kept whatever month they were built with.
		var columns = $"""
			{rebuild}	IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_date') AND name = 'fiscal_year')
				ALTER TABLE dim_date ADD fiscal_year AS ({yearExpr}) PERSISTED;
			IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_date') AND name = 'fiscal_period')
				ALTER TABLE dim_date ADD fiscal_period AS ({periodExpr}) PERSISTED;
			IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_date') AND name = 'fiscal_quarter')
				ALTER TABLE dim_date ADD fiscal_quarter AS ({quarterExpr}) PERSISTED;
			IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_date') AND name = 'fiscal_year_label')
				ALTER TABLE dim_date ADD fiscal_year_label AS ({labelExpr}) PERSISTED;
			""";
		return columns;
	}

	/// <summary>
	/// Recomputes the period-to-date table in one batch, allowed 300 seconds.
	/// </summary>
	public void RecomputeBroPeriodeDato()
	{
		using var conn = new SqlConnection(_ctx.AzureSqlConnectionString);
		SqlResilience.Open(conn, _ctx.ReportProgress, _ctx.CancellationToken);
		Execute(conn, RecomputeBroPeriodeDatoSql, 300);
	}
}
