/*
 * Holds the T-SQL batches that build, migrate and refresh the Azure SQL warehouse behind the Power
 * BI reports: CREATE TABLE statements, additive migrations, and recompute batches that turn synced
 * fact rows into derived tables. Almost every batch is guarded by an existence check, so running
 * it again leaves an existing object unchanged. The batches depend on each other through the
 * tables they read. A migration that drops a table has to run before that table's create, and a
 * column-adding migration has to run after its table exists. A derived table has to be recomputed
 * before any batch that reads it, for example product ABC before the insights and supplier
 * products before the scorecard.
 */
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSyncAction;

internal partial class AzureSqlInitializer
{
    /// <summary>
    /// Readonly context for the sync run. It is assigned once per instance and cannot be replaced
    /// afterwards.
    /// </summary>
    private readonly PowerBiSyncContext _ctx;

    /// <summary>
    /// Derives dim_dw_meta (one row per metadata pair: one financial ID + one stock ID) from the distinct
    /// metadata_record_id values in the fact tables, assigns each OU its dw_meta_id, and builds the display
    /// name: "Regnskab - Beholdning". Disambiguation: when one financial ID was paired with MORE THAN
    /// ONE distinct stock ID across all OUs, the name carries both sides ("Regnskab - Beholdning"); whenever
    /// the financial ID maps to a single stock ID the name is just the financial one.
    /// </summary>
    private const string PopulateDwMetaSql = @"
		IF OBJECT_ID('tempdb..#ou_meta') IS NOT NULL DROP TABLE #ou_meta;

		-- One financial meta and one stock meta per OU (deterministic pick if an OU has more than one).
		WITH fin_all AS (
		    SELECT ou_id, metadata_record_id AS meta_id, metadata_record_name AS meta_name
		    FROM fact_financial_entries WHERE metadata_record_id IS NOT NULL
		    UNION
		    SELECT ou_id, metadata_record_id, CAST(NULL AS NVARCHAR(255))
		    FROM fact_budget_entries WHERE metadata_record_id IS NOT NULL
		),
		fin_named AS (
		    SELECT ou_id, meta_id, MAX(meta_name) AS meta_name FROM fin_all GROUP BY ou_id, meta_id
		),
		fin AS (
		    SELECT ou_id, meta_id, meta_name FROM (
		        SELECT ou_id, meta_id, meta_name, ROW_NUMBER() OVER (PARTITION BY ou_id ORDER BY meta_id) rn FROM fin_named
		    ) t WHERE rn = 1
		),
		stock_all AS (
		    SELECT ou_id, metadata_record_id AS meta_id, metadata_record_name AS meta_name
		    FROM fact_stock_entries WHERE metadata_record_id IS NOT NULL
		    UNION
		    SELECT ou_id, metadata_record_id, metadata_record_name
		    FROM fact_non_stock_entries WHERE metadata_record_id IS NOT NULL
		),
		stock_named AS (
		    SELECT ou_id, meta_id, MAX(meta_name) AS meta_name FROM stock_all GROUP BY ou_id, meta_id
		),
		stock AS (
		    SELECT ou_id, meta_id, meta_name FROM (
		        SELECT ou_id, meta_id, meta_name, ROW_NUMBER() OVER (PARTITION BY ou_id ORDER BY meta_id) rn FROM stock_named
		    ) t WHERE rn = 1
		)
		SELECT COALESCE(f.ou_id, s.ou_id) AS ou_id,
		       f.meta_id AS fin_id, f.meta_name AS fin_name,
		       s.meta_id AS stock_id, s.meta_name AS stock_name
		INTO #ou_meta
		FROM fin f FULL OUTER JOIN stock s ON f.ou_id = s.ou_id;

		-- Rebuild dim_dw_meta: one row per distinct (fin, stock) pair; disambiguate name with stock when needed.
		TRUNCATE TABLE dim_dw_meta;
		WITH combos AS (
		    SELECT fin_id, MAX(fin_name) AS fin_name, stock_id, MAX(stock_name) AS stock_name FROM #ou_meta GROUP BY fin_id, stock_id
		),
		fin_stock_counts AS (
		    SELECT fin_id, COUNT(DISTINCT stock_id) AS stock_variants
		    FROM combos
		    GROUP BY fin_id
		),
		named AS (
		    SELECT c.*, ISNULL(fsc.stock_variants, 0) AS stock_variants
		    FROM combos c
		    LEFT JOIN fin_stock_counts fsc ON ISNULL(fsc.fin_id, -1) = ISNULL(c.fin_id, -1)
		)
		INSERT INTO dim_dw_meta (dw_meta_id, financial_meta_id, stock_meta_id, display_name)
		SELECT ROW_NUMBER() OVER (ORDER BY fin_name, stock_name),
		       fin_id, stock_id,
		       CASE
		           WHEN fin_name IS NULL THEN stock_name
		           WHEN stock_variants > 1 AND stock_name IS NOT NULL THEN fin_name + ' - ' + stock_name
		           ELSE fin_name
		       END
		FROM named;

		-- Point each OU at its unified meta row.
		UPDATE ou
		SET dw_meta_id = dm.dw_meta_id
		FROM dim_org_units ou
		JOIN #ou_meta om ON om.ou_id = ou.ou_id
		JOIN dim_dw_meta dm
		    ON ISNULL(dm.financial_meta_id, -1) = ISNULL(om.fin_id, -1)
		   AND ISNULL(dm.stock_meta_id, -1) = ISNULL(om.stock_id, -1);

		-- Back-fill dim_appendix_group's regnskab columns now that dim_dw_meta exists. AppendixGroupSync runs
		-- BEFORE this afterburner, so on a tenant's FIRST sync (dim_dw_meta still empty) the group rows were
		-- written with a blank metadata_record_name / null dw_meta_id — that is why 'Regnskab' shows empty for a
		-- freshly reset tenant. Re-derive both here from the stored stock/accounting meta ids, using the same
		-- COALESCE precedence as AppendixGroupSync (prefer the row where both sides match). Idempotent.
		UPDATE g
		SET dw_meta_id = COALESCE(
				(SELECT MIN(dm.dw_meta_id) FROM dim_dw_meta dm WHERE dm.stock_meta_id = g.stock_metadata_record_id AND dm.financial_meta_id = g.accounting_metadata_record_id),
				(SELECT MIN(dm.dw_meta_id) FROM dim_dw_meta dm WHERE dm.stock_meta_id = g.stock_metadata_record_id),
				(SELECT MIN(dm.dw_meta_id) FROM dim_dw_meta dm WHERE dm.financial_meta_id = g.accounting_metadata_record_id)),
			metadata_record_name = COALESCE(
				(SELECT MIN(dm.display_name) FROM dim_dw_meta dm WHERE dm.stock_meta_id = g.stock_metadata_record_id AND dm.financial_meta_id = g.accounting_metadata_record_id),
				(SELECT MIN(dm.display_name) FROM dim_dw_meta dm WHERE dm.stock_meta_id = g.stock_metadata_record_id),
				(SELECT MIN(dm.display_name) FROM dim_dw_meta dm WHERE dm.financial_meta_id = g.accounting_metadata_record_id))
		FROM dim_appendix_group g;

		-- Cumulative stock-value / booked-value balance AS OF each group's date, precomputed so the report can
		-- show it as a cheap MAX() column (a per-row full-history cumulative measure blew Power BI's 2GB limit).
		-- MUST run HERE, after dim_org_units.dw_meta_id and dim_appendix_group.dw_meta_id are set above:
		-- AppendixGroupSync runs BEFORE this afterburner, so doing it there left every row NULL (dw_meta_id not
		-- yet back-filled). Stock uses the same value formula as [Lagervaerdi over tid] (IF id<0 -> cost_amount
		-- else count*cost_price), booked the same Inventory-account sum as [Varebeholdning]; both scope to the
		-- group's regnskab via ou -> dim_org_units.dw_meta_id, the KPIs' own path.
		DROP TABLE IF EXISTS #stockcum;
		SELECT d, dw_meta_id, SUM(delta) OVER (PARTITION BY dw_meta_id ORDER BY d ROWS UNBOUNDED PRECEDING) AS cum
		INTO #stockcum
		FROM (
			SELECT CAST(se.stock_date AS DATE) AS d, ou.dw_meta_id,
				SUM(CASE WHEN se.id < 0 THEN se.cost_amount ELSE se.[count] * se.cost_price END) AS delta
			FROM fact_stock_entries se
			JOIN dim_org_units ou ON ou.ou_id = se.ou_id
			WHERE ou.dw_meta_id IS NOT NULL
			GROUP BY CAST(se.stock_date AS DATE), ou.dw_meta_id
		) x;
		CREATE CLUSTERED INDEX IX_stockcum ON #stockcum (dw_meta_id, d);

		DROP TABLE IF EXISTS #bookedcum;
		SELECT d, dw_meta_id, SUM(delta) OVER (PARTITION BY dw_meta_id ORDER BY d ROWS UNBOUNDED PRECEDING) AS cum
		INTO #bookedcum
		FROM (
			SELECT CAST(fe.financial_date AS DATE) AS d, ou.dw_meta_id, SUM(fe.amount) AS delta
			FROM fact_financial_entries fe
			JOIN dim_org_units ou ON ou.ou_id = fe.ou_id
			WHERE ou.dw_meta_id IS NOT NULL
				AND fe.account_id IN (
					SELECT bg.account_id FROM bridge_account_group_accounts bg
					JOIN dim_account_groups grp ON grp.group_id = bg.group_id
					WHERE grp.system_name = 'Inventory')
			GROUP BY CAST(fe.financial_date AS DATE), ou.dw_meta_id
		) x;
		CREATE CLUSTERED INDEX IX_bookedcum ON #bookedcum (dw_meta_id, d);

		UPDATE g SET
			stock_value_total  = (SELECT TOP 1 sc.cum FROM #stockcum sc WHERE sc.dw_meta_id = g.dw_meta_id AND sc.d <= g.group_date ORDER BY sc.d DESC),
			booked_value_total = (SELECT TOP 1 bc.cum FROM #bookedcum bc WHERE bc.dw_meta_id = g.dw_meta_id AND bc.d <= g.group_date ORDER BY bc.d DESC)
		FROM dim_appendix_group g
		WHERE g.dw_meta_id IS NOT NULL AND g.group_date IS NOT NULL;

		DROP TABLE #stockcum;
		DROP TABLE #bookedcum;

		DROP TABLE #ou_meta;
		DROP TABLE IF EXISTS dim_meta;";

    /// <summary>
    /// Recomputes the persisted per-worklog amounts (invoiced_hours/invoiced_amount_ex_vat/order_hours/order_amount_ex_vat)
    /// from the synced fact tables. What was billed and what is on the order for an hour product is spread over the
    /// order's worklogs for that product in proportion to each worklog's share of the logged hours. Measures sum the
    /// persisted columns.
    /// </summary>
    private const string RecomputeTaskWorklogInvoicedAmountsSql = @"
		UPDATE fact_task_worklogs SET invoiced_hours = 0, invoiced_amount_ex_vat = 0, order_hours = 0, order_amount_ex_vat = 0;

		WITH logged AS (
		    SELECT sales_order_id, hour_product_id, SUM(time_spent_hours) AS logged_hours
		    FROM fact_task_worklogs
		    WHERE sales_order_id IS NOT NULL AND hour_product_id IS NOT NULL
		    GROUP BY sales_order_id, hour_product_id
		),
		inv AS (
		    SELECT sol.sales_order_id, il.product_id,
		           SUM(il.quantity) AS invoiced_qty, SUM(il.amount_ex_vat) AS invoiced_amt
		    FROM fact_invoice_lines il
		    JOIN fact_sales_order_lines sol ON sol.id = il.sales_order_item_id
		    JOIN dim_products p ON p.product_id = il.product_id AND p.is_hour_product = 1
		    GROUP BY sol.sales_order_id, il.product_id
		),
		-- Order line amount is incl. VAT (the WIP measures divide by 1 + vat_rate too), so it is converted here: the
		-- column is order_amount_EX_vat, and it is also what a converted order's invoiced amount is taken from.
		ord AS (
		    SELECT sol.sales_order_id, sol.product_id,
		           SUM(sol.quantity) AS order_qty,
		           SUM(sol.amount / (1 + ISNULL(sol.vat_rate, 0) / 100)) AS order_amt
		    FROM fact_sales_order_lines sol
		    JOIN dim_products p ON p.product_id = sol.product_id AND p.is_hour_product = 1
		    GROUP BY sol.sales_order_id, sol.product_id
		),
		-- What was billed. An order sent to the till (Kasse) is not invoiced: its lines become a POS sale, and when that
		-- sale is completed the till completes the conversion and the order turns 'Converted' (Converting while the
		-- sale is open; an abort sends it back). For a Converted order the hour lines were therefore sold in full, so
		-- they count as invoiced - unless an invoice already covers more (never both, so nothing is counted twice).
		billed AS (
		    SELECT tw.sales_order_id, tw.hour_product_id,
		           CASE WHEN so.state = 'Converted' AND ISNULL(ord.order_qty, 0) > ISNULL(inv.invoiced_qty, 0)
		                THEN ord.order_qty ELSE ISNULL(inv.invoiced_qty, 0) END AS billed_qty,
		           CASE WHEN so.state = 'Converted' AND ISNULL(ord.order_qty, 0) > ISNULL(inv.invoiced_qty, 0)
		                THEN ord.order_amt ELSE ISNULL(inv.invoiced_amt, 0) END AS billed_amt
		    FROM (SELECT DISTINCT sales_order_id, hour_product_id FROM fact_task_worklogs
		          WHERE sales_order_id IS NOT NULL AND hour_product_id IS NOT NULL) tw
		    LEFT JOIN fact_sales_orders so ON so.id = tw.sales_order_id
		    LEFT JOIN inv ON inv.sales_order_id = tw.sales_order_id AND inv.product_id = tw.hour_product_id
		    LEFT JOIN ord ON ord.sales_order_id = tw.sales_order_id AND ord.product_id = tw.hour_product_id
		)
		UPDATE tw SET
		    invoiced_hours         = CAST(ISNULL(tw.time_spent_hours, 0) / logged.logged_hours * ISNULL(billed.billed_qty, 0) AS DECIMAL(28,4)),
		    invoiced_amount_ex_vat = CAST(ISNULL(tw.time_spent_hours, 0) / logged.logged_hours * ISNULL(billed.billed_amt, 0) AS DECIMAL(28,4)),
		    order_hours            = CAST(ISNULL(tw.time_spent_hours, 0) / logged.logged_hours * ISNULL(ord.order_qty, 0) AS DECIMAL(28,4)),
		    order_amount_ex_vat    = CAST(ISNULL(tw.time_spent_hours, 0) / logged.logged_hours * ISNULL(ord.order_amt, 0) AS DECIMAL(28,4))
		FROM fact_task_worklogs tw
		JOIN logged ON logged.sales_order_id = tw.sales_order_id AND logged.hour_product_id = tw.hour_product_id AND logged.logged_hours <> 0
		LEFT JOIN billed ON billed.sales_order_id = tw.sales_order_id AND billed.hour_product_id = tw.hour_product_id
		LEFT JOIN ord ON ord.sales_order_id = tw.sales_order_id AND ord.product_id = tw.hour_product_id
		WHERE tw.sales_order_id IS NOT NULL AND tw.hour_product_id IS NOT NULL;";

    /// <summary>
    /// Empties the synced warehouse tables in one batch. Dimension lookups are cleared with DELETE
    /// and the large fact tables with TRUNCATE, since SQL Server refuses TRUNCATE on a table that a
    /// foreign key references but allows DELETE. Line tables come before their headers, and
    /// dim_org_units comes near the end. sync_state is cleared last, so the next sync has no stored
    /// watermark for any entity and reloads everything. Tables not named here keep their rows, for
    /// example fact_task_worklogs, dim_date, dim_tenant and the recomputed ABC, insight and
    /// supplier tables.
    /// </summary>
    private const string TruncateAllStatements = @"
			DELETE FROM dim_payment_options;
			TRUNCATE TABLE dim_purchase_quantity_settings;
			TRUNCATE TABLE dim_product_prices;
			TRUNCATE TABLE dim_product_price_preferences;
			TRUNCATE TABLE dim_product_sales_price_values;
			DELETE FROM dim_sales_price_types;
			DELETE FROM dim_action_codes;
			DELETE FROM dim_user_ou;
			DELETE FROM dim_employees;
			DELETE FROM dim_stock_locations;
			DELETE FROM dim_sales_order_types;
			TRUNCATE TABLE fact_tasks;
			TRUNCATE TABLE fact_quote_lines;
			TRUNCATE TABLE fact_quotes;
			TRUNCATE TABLE fact_budget_entries;
			TRUNCATE TABLE fact_pos_payments;
			TRUNCATE TABLE fact_pos_sale_lines;
			TRUNCATE TABLE fact_pos_settlements;
			TRUNCATE TABLE fact_pos_sales;
			TRUNCATE TABLE fact_non_stock_entries;
			TRUNCATE TABLE fact_cost_price_adjustments;
			TRUNCATE TABLE fact_stock_entries;
			DELETE FROM dim_product_categories;
			DELETE FROM dim_cash_registers;
			TRUNCATE TABLE fact_purchase_invoice_lines;
			TRUNCATE TABLE fact_purchase_invoices;
			TRUNCATE TABLE fact_purchase_delivery_lines;
			TRUNCATE TABLE fact_purchase_deliveries;
			TRUNCATE TABLE fact_purchase_order_lines;
			TRUNCATE TABLE fact_purchase_orders;
			TRUNCATE TABLE fact_invoice_lines;
			TRUNCATE TABLE fact_invoices;
			TRUNCATE TABLE fact_sales_order_lines;
			TRUNCATE TABLE fact_sales_orders;
			TRUNCATE TABLE fact_open_items;
			TRUNCATE TABLE fact_open_item_movements;
			TRUNCATE TABLE dim_manual_stock_appendix;
			TRUNCATE TABLE bridge_pos_item_sales_order;
			TRUNCATE TABLE fact_financial_entries;
			DELETE FROM dim_product_suppliers;
			DELETE FROM dim_product_instances;
			DELETE FROM dim_product_variants;
			DELETE FROM dim_products;
			DELETE FROM dim_actors;
			DELETE FROM dim_accounts;
			DELETE FROM dim_dw_meta;
			DELETE FROM dim_org_units;
			DELETE FROM sync_state;";
    /// <summary>
    /// Holds one row per synced entity, keyed by entity_name. last_sync_at is the watermark for
    /// incremental loads, and deleting an entity's row forces a full reload of that entity, which
    /// MigrateAddFinancialEntryText relies on. sync_status defaults to 'ok' and is sized
    /// NVARCHAR(20). Older databases reach the same shape through MigrateAddSyncStatus and
    /// MigrateWidenSyncStatus, because this guarded create leaves an existing table untouched.
    /// </summary>
    private const string CreateSyncState = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'sync_state')
		CREATE TABLE sync_state (
			entity_name      VARCHAR(50)      NOT NULL,
			last_sync_at     DATETIMEOFFSET   NOT NULL,
			sync_started_at  DATETIMEOFFSET   NULL,
			sync_status      NVARCHAR(20)     NOT NULL DEFAULT 'ok',
			CONSTRAINT PK_sync_state PRIMARY KEY (entity_name)
		);";

    /// <summary>
    /// Adds sync_started_at and sync_status together in one ALTER, and the guard tests only
    /// sync_status. A table that already has sync_status is skipped even if sync_started_at is
    /// absent. Because sync_status is NOT NULL with a default, SQL Server writes 'ok' into every
    /// existing row while adding it, so old watermark rows stay valid.
    /// </summary>
    private const string MigrateAddSyncStatus = @"
		IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'sync_state' AND COLUMN_NAME = 'sync_status')
			ALTER TABLE sync_state ADD sync_started_at DATETIMEOFFSET NULL, sync_status NVARCHAR(20) NOT NULL DEFAULT 'ok';";

    /// <summary>
    /// Widens sync_status to 20 characters when an older table declared it shorter.
    /// CHARACTER_MAXIMUM_LENGTH counts characters for NVARCHAR, so a column already at 20 fails the
    /// test and nothing runs on a second pass. NOT NULL is restated because ALTER COLUMN sets
    /// nullability again. Without it the column could become nullable.
    /// </summary>
    private const string MigrateWidenSyncStatus = @"
		IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS
		           WHERE TABLE_NAME = 'sync_state' AND COLUMN_NAME = 'sync_status' AND CHARACTER_MAXIMUM_LENGTH < 20)
			ALTER TABLE sync_state ALTER COLUMN sync_status NVARCHAR(20) NOT NULL;";

    /// <summary>
    /// One row per organizational unit, keyed by ou_id. parent_ou_id, supplier_ou_id and
    /// price_ou_id hold other unit ids. dw_meta_id starts NULL and is filled by PopulateDwMetaSql
    /// from the unit's financial and stock metadata pair. The per-unit report scoping in that batch
    /// runs through this column, so a unit that stays NULL is left out of the cumulative stock and
    /// booked totals.
    /// </summary>
    private const string CreateDimOrgUnits = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_org_units')
		CREATE TABLE dim_org_units (
			ou_id            INT              NOT NULL,
			display_name     NVARCHAR(50)     NOT NULL,
			parent_ou_id     INT              NULL,
			supplier_ou_id   INT              NULL,
			price_ou_id      INT              NULL,
			dw_meta_id       INT              NULL,
			CONSTRAINT PK_dim_org_units PRIMARY KEY (ou_id)
		);";

    /// <summary>
    /// Customers and suppliers share this table, one row per actor_id, and is_customer and
    /// is_supplier tell the roles apart. Both default to 0, as do the archive and delete flags.
    /// actor_text is the name RecomputeSupplierScorecardSql copies into supplier_name. Separate
    /// debtor and creditor payment term columns let one actor carry different terms on each side.
    /// The identifier and creditor term columns also come from migrations for databases created
    /// before them.
    /// </summary>
    private const string CreateDimActors = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_actors')
		CREATE TABLE dim_actors (
			actor_id                INT              NOT NULL,
			actor_text              NVARCHAR(255)    NULL,
			is_customer             BIT              NOT NULL DEFAULT 0,
			is_supplier             BIT              NOT NULL DEFAULT 0,
			first_name              NVARCHAR(MAX)    NULL,
			last_name               NVARCHAR(MAX)    NULL,
			org_name                NVARCHAR(MAX)    NULL,
			org_number              NVARCHAR(255)    NULL,
			ou_id                   INT              NULL,
			is_archived             BIT              NOT NULL DEFAULT 0,
			is_deleted              BIT              NOT NULL DEFAULT 0,
			modified_at             DATETIMEOFFSET   NULL,
			deleted_at              DATETIMEOFFSET   NULL,
			debtor_category_name    NVARCHAR(255)    NULL,
			creditor_category_name  NVARCHAR(255)    NULL,
			postal_code             NVARCHAR(50)     NULL,
			city                    NVARCHAR(255)    NULL,
			country                 NVARCHAR(100)    NULL,
			address_line            NVARCHAR(255)    NULL,
			email                   NVARCHAR(255)    NULL,
			phone                   NVARCHAR(50)     NULL,
			payment_term_name       NVARCHAR(255)    NULL,
			payment_due_days        INT              NULL,
			creditor_payment_term_name  NVARCHAR(255) NULL,
			creditor_payment_due_days   INT           NULL,
			customer_identifier     NVARCHAR(255)    NULL,
			supplier_identifier     NVARCHAR(255)    NULL,
			CONSTRAINT PK_dim_actors PRIMARY KEY (actor_id)
		);";

    /// <summary>
    /// Chart of accounts, keyed by account_id, with the visible account number kept separately in
    /// number. account_kind is free text up to 20 characters. sum_from_number and sum_to_number are
    /// only meaningful for a sum account, where they bound the covered number range. Accounts are
    /// soft-deleted through is_deleted rather than removed.
    /// </summary>
    private const string CreateDimAccounts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_accounts')
		CREATE TABLE dim_accounts (
			account_id       INT              NOT NULL,
			number           INT              NOT NULL,
			display_name     NVARCHAR(255)    NOT NULL,
			account_kind     NVARCHAR(20)     NULL,
			is_deleted       BIT              NOT NULL DEFAULT 0,
			sum_from_number  INT              NULL,
			sum_to_number    INT              NULL,
			CONSTRAINT PK_dim_accounts PRIMARY KEY (account_id)
		);";

    /// <summary>
    /// Product dimension keyed by product_id. included_in_revenue defaults to 1 and
    /// excluded_from_db_dg to 0, so a product loaded without these flags counts toward revenue and
    /// margin. is_hour_product selects the lines RecomputeTaskWorklogInvoicedAmountsSql spreads
    /// over worklogs. The benchmark columns are not in this definition. MigrateAddProductBenchmark
    /// adds them, so it must run after this create on a fresh database too.
    /// </summary>
    private const string CreateDimProducts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_products')
		CREATE TABLE dim_products (
			product_id           INT              NOT NULL,
			identifier           NVARCHAR(50)     NULL,
			display_name         NVARCHAR(255)    NOT NULL,
			category_id          INT              NULL,
			modified_at          DATETIMEOFFSET   NULL,
			search_tags          NVARCHAR(MAX)    NULL,
			ean                  NVARCHAR(50)     NULL,
			manufacturer_id      INT              NULL,
			manufacturer_name    NVARCHAR(255)    NULL,
			included_in_revenue  BIT              NOT NULL DEFAULT 1,
			excluded_from_db_dg  BIT              NOT NULL DEFAULT 0,
			is_hour_product      BIT              NOT NULL DEFAULT 0,
			kind                 TINYINT          NULL,
			aggregation_identifier    NVARCHAR(50)   NULL,
			aggregation_display_name  NVARCHAR(255)  NULL,
			CONSTRAINT PK_dim_products PRIMARY KEY (product_id)
		);";

    /// <summary>
    /// Variants hang off a product through product_id, and each has its own identifier and EAN.
    /// variant_id alone is the key, so a variant id is unique across all products rather than
    /// within one.
    /// </summary>
    private const string CreateDimProductVariants = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_variants')
		CREATE TABLE dim_product_variants (
			variant_id    INT              NOT NULL,
			product_id    INT              NOT NULL,
			identifier    NVARCHAR(50)     NULL,
			display_name  NVARCHAR(255)    NULL,
			ean           NVARCHAR(50)     NULL,
			CONSTRAINT PK_dim_product_variants PRIMARY KEY (variant_id)
		);";

    /// <summary>
    /// Individual serialized items, keyed by instance_id. variant_id is optional because an
    /// instance can belong to a product that has no variants. serial_number and registration_number
    /// are free text up to 100 characters.
    /// </summary>
    private const string CreateDimProductInstances = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_instances')
		CREATE TABLE dim_product_instances (
			instance_id           INT              NOT NULL,
			product_id            INT              NOT NULL,
			variant_id            INT              NULL,
			serial_number         NVARCHAR(100)    NULL,
			registration_number   NVARCHAR(100)    NULL,
			CONSTRAINT PK_dim_product_instances PRIMARY KEY (instance_id)
		);";

    /// <summary>
    /// Supplier links per product, unit and optional variant. is_main marks the preferred supplier.
    /// RecomputeSupplierProductsSql uses it to pick one supplier per product, falling back to the
    /// lowest id. key_product_ou is a persisted text key, so product 42 in unit 7 gives '42_7', and
    /// it matches the same key on the price, preference, settings and stock entry tables for report
    /// relationships.
    /// </summary>
    private const string CreateDimProductSuppliers = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_suppliers')
		CREATE TABLE dim_product_suppliers (
			id                   INT              NOT NULL,
			product_id           INT              NOT NULL,
			variant_id           INT              NULL,
			ou_id                INT              NOT NULL,
			supplier_actor_id    INT              NOT NULL,
			is_main              BIT              NOT NULL,
			cost_price           DECIMAL(18, 3)   NULL,
			supplier_identifier  NVARCHAR(128)    NULL,
			key_product_ou       AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_dim_product_suppliers PRIMARY KEY (id)
		);";

    /// <summary>
    /// Category tree: parent_category_id points at another row's id and is NULL at the root. The
    /// stock, cost of sales, sales, discount and used-sales account columns are the category-wide
    /// defaults. dim_product_category_ou holds the same columns per unit. On older databases these
    /// account columns arrive through MigrateAddCategoryAccountConfig and
    /// MigrateAddCategorySalesAccounts.
    /// </summary>
    private const string CreateDimProductCategories = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_categories')
		CREATE TABLE dim_product_categories (
			id                          INT              NOT NULL,
			display_name                NVARCHAR(255)    NOT NULL,
			identifier                  NVARCHAR(128)    NULL,
			parent_category_id          INT              NULL,
			addition_stock_account      INT              NULL,
			subtraction_stock_account   INT              NULL,
			cost_of_sales_account       INT              NULL,
			is_auto_book_stock_allowed  BIT              NULL,
			sales_account               INT              NULL,
			discount_account            INT              NULL,
			used_sales_account          INT              NULL,
			CONSTRAINT PK_dim_product_categories PRIMARY KEY (id)
		);";

    /// <summary>
    /// Cash registers, each tied to exactly one unit through a NOT NULL ou_id. is_enabled is stored
    /// as given, so disabled registers stay available for historic POS sales that reference them.
    /// CreateIndexes adds an index on ou_id.
    /// </summary>
    private const string CreateDimCashRegisters = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_cash_registers')
		CREATE TABLE dim_cash_registers (
			id            INT              NOT NULL,
			display_name  NVARCHAR(255)    NOT NULL,
			ou_id         INT              NOT NULL,
			is_enabled    BIT              NOT NULL,
			CONSTRAINT PK_dim_cash_registers PRIMARY KEY (id)
		);";

    /// <summary>
    /// Sales order types. system_name is nullable, so user-created types can lack one, while
    /// is_system and is_default are required flags. sort_order defaults to 0 for display ordering.
    /// </summary>
    private const string CreateDimSalesOrderTypes = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_sales_order_types')
		CREATE TABLE dim_sales_order_types (
			id            INT              NOT NULL,
			system_name   NVARCHAR(128)    NULL,
			display_name  NVARCHAR(255)    NOT NULL,
			is_default    BIT              NOT NULL,
			is_system     BIT              NOT NULL,
			sort_order    INT              NOT NULL DEFAULT 0,
			CONSTRAINT PK_dim_sales_order_types PRIMARY KEY (id)
		);";

    /// <summary>
    /// Stock locations. ou_id is nullable, so a location row may carry no unit. is_default is
    /// required and marks a unit's default location. fact_stock_entries.stock_location_id refers to
    /// these ids.
    /// </summary>
    private const string CreateDimStockLocations = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_stock_locations')
		CREATE TABLE dim_stock_locations (
			id            INT              NOT NULL,
			display_name  NVARCHAR(255)    NULL,
			ou_id         INT              NULL,
			is_default    BIT              NOT NULL,
			CONSTRAINT PK_dim_stock_locations PRIMARY KEY (id)
		);";

    /// <summary>
    /// User-to-unit access list with a composite key, so a user appears once per unit they may see.
    /// The pairs are plain data here, and TruncateAllStatements clears them with the other
    /// dimensions.
    /// </summary>
    private const string CreateDimUserOu = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_user_ou')
		CREATE TABLE dim_user_ou (
			user_id  INT  NOT NULL,
			ou_id    INT  NOT NULL,
			CONSTRAINT PK_dim_user_ou PRIMARY KEY (user_id, ou_id)
		);";
    /// <summary>
    /// Employees keyed by employee_id, with separate name and display_name. is_disabled and
    /// is_deleted are both required, so an employee is kept and flagged rather than removed. ou_id
    /// is optional. Worklogs and tasks refer to these ids through employee_id and
    /// assignee_employee_id.
    /// </summary>
    private const string CreateDimEmployees = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_employees')
		CREATE TABLE dim_employees (
			employee_id   INT              NOT NULL,
			name          NVARCHAR(255)    NULL,
			display_name  NVARCHAR(255)    NULL,
			email         NVARCHAR(255)    NULL,
			ou_id         INT              NULL,
			is_disabled   BIT              NOT NULL,
			is_deleted    BIT              NOT NULL,
			CONSTRAINT PK_dim_employees PRIMARY KEY (employee_id)
		);";

    // Migration: drop the old fiscal-year-reset ABC tables (any table still carrying a fiscal_year column) so they are
    // recreated with the rolling-window, rank-and-position schema.
    private const string MigrateDropAbcForFiscalYear = @"
		IF EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_product_abc') AND name = 'fiscal_year')
			DROP TABLE fact_product_abc;
		IF EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_customer_abc') AND name = 'fiscal_year')
			DROP TABLE fact_customer_abc;";

    // Migration: the ABC, supplier, and exceptions numbers were company-wide only — they now live per organizational
    // unit (ou_id) so row-level security can filter them and a chain is not one blended number. This is a per-company
    // snapshot of derived state that does not depend on the sync watermark, so an old table that lacks the column is
    // dropped and rebuilt. Idempotent: only a table that still lacks the column is dropped.
    private const string MigrateRegrainAggregatesPerOu = @"
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_product_abc')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_product_abc') AND name = 'ou_id')
			DROP TABLE fact_product_abc;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_customer_abc')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_customer_abc') AND name = 'ou_id')
			DROP TABLE fact_customer_abc;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_supplier_products')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_supplier_products') AND name = 'ou_id')
			DROP TABLE fact_supplier_products;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_supplier_scorecard')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_supplier_scorecard') AND name = 'ou_id')
			DROP TABLE fact_supplier_scorecard;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_supplier_products')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_supplier_products') AND name = 'supplier_ou_key')
			DROP TABLE fact_supplier_products;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_supplier_scorecard')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_supplier_scorecard') AND name = 'supplier_ou_key')
			DROP TABLE fact_supplier_scorecard;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_insights')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_insights') AND name = 'insight_row_key')
			DROP TABLE fact_insights;
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_insight_entities')
			AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_insight_entities') AND name = 'insight_row_key')
			DROP TABLE fact_insight_entities;";

    /// <summary>
    /// Per-unit product ABC table with key (ou_id, product_id), so each product has at most one
    /// class per unit. db_rank and cum_db_pct stay NULL for class 'D' rows, which
    /// RecomputeProductAbcSql writes for zero or negative margin. The guarded create does nothing
    /// while an older table exists, so MigrateDropAbcForFiscalYear and
    /// MigrateRegrainAggregatesPerOu must run first to drop old shapes.
    /// </summary>
    private const string CreateFactProductAbc = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_product_abc')
		CREATE TABLE fact_product_abc (
			ou_id        INT              NOT NULL,
			product_id   INT              NOT NULL,
			db_12mo      DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			db_rank      INT              NULL,
			cum_db_pct   DECIMAL(9, 6)    NULL,
			abc_class    NVARCHAR(1)      NULL,
			CONSTRAINT PK_fact_product_abc PRIMARY KEY (ou_id, product_id)
		);";

    private const string RecomputeProductAbcSql = @"
		TRUNCATE TABLE fact_product_abc;

		-- Rolling trailing-12-month classification from the latest data point (NOT per fiscal year). ABC is an
		-- operational ranking that must stay stable year-round; a fiscal-year reset skews everything to C/D early
		-- in a year and distorts seasonal products. db_12mo = DB over the last 12 months.
		-- PER ORGANIZATIONAL UNIT. The grain is (ou_id, product_id) and the Pareto is ranked WITHIN each unit, so
		-- the table can be filtered by row-level security: a user who may see 6 of 18 shops gets those 6 shops'
		-- margins and nothing else. It also means abc_class answers 'A in THIS shop'. The chain-level ranking the
		-- old one-row-per-product table gave cannot be filtered at all, and was already wrong the moment anyone
		-- sliced by unit. The 12-month window stays global (one @maxd for every unit) so units stay comparable.
		DECLARE @maxd DATE = (SELECT MAX(effective_date) FROM fact_realized_revenue_lines);
		DECLARE @start DATE = DATEADD(MONTH, -12, @maxd);

		DROP TABLE IF EXISTS #pdb;
		SELECT f.ou_id, f.product_id,
		    SUM(f.sales_amount_ex_vat)
		  - SUM(CASE WHEN f.included_in_db = 1 THEN f.cost_amount ELSE 0 END) AS db_12mo
		INTO #pdb
		FROM fact_realized_revenue_lines f
		JOIN dim_products p ON p.product_id = f.product_id
		WHERE f.effective_date >= @start AND f.effective_date <= @maxd AND f.ou_id IS NOT NULL
		GROUP BY f.ou_id, f.product_id;

		INSERT INTO fact_product_abc (ou_id, product_id, db_12mo, db_rank, cum_db_pct, abc_class)
		SELECT ou_id, product_id, db_12mo, db_rank,
		    CAST(cum_db / NULLIF(tot_db, 0) AS DECIMAL(9, 6)),
		    CASE WHEN cum_db / NULLIF(tot_db, 0) <= 0.8  THEN 'A'
		         WHEN cum_db / NULLIF(tot_db, 0) <= 0.95 THEN 'B'
		         ELSE 'C' END
		FROM (
		    SELECT ou_id, product_id, db_12mo,
		        ROW_NUMBER() OVER (PARTITION BY ou_id ORDER BY db_12mo DESC) AS db_rank,
		        SUM(db_12mo) OVER (PARTITION BY ou_id ORDER BY db_12mo DESC ROWS UNBOUNDED PRECEDING) AS cum_db,
		        SUM(db_12mo) OVER (PARTITION BY ou_id) AS tot_db
		    FROM #pdb WHERE db_12mo > 0
		) pos;

		INSERT INTO fact_product_abc (ou_id, product_id, db_12mo, db_rank, cum_db_pct, abc_class)
		SELECT ou_id, product_id, db_12mo, NULL, NULL, 'D'
		FROM #pdb WHERE db_12mo <= 0;

		DROP TABLE #pdb;";
    /// <summary>
    /// One headline row per fired rule and unit. The key (ou_id, insight_key) allows one row per
    /// rule per unit, and insight_key names the rule, not its threshold. insight_row_key is a
    /// persisted text key built the same way as in fact_insight_entities, so unit 7 and 'neg_stock'
    /// give '7|neg_stock' on both sides, for a single-column report relationship. metric_value and
    /// entity_count are nullable because some rules fill only one of them.
    /// </summary>
    private const string CreateFactInsights = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_insights')
		CREATE TABLE fact_insights (
			ou_id           INT             NOT NULL,
			insight_key     NVARCHAR(50)    NOT NULL,
			insight_row_key AS (CAST(ou_id AS NVARCHAR(11)) + N'|' + insight_key) PERSISTED,
			severity        NVARCHAR(10)    NOT NULL,
			sort_order      INT             NOT NULL,
			headline        NVARCHAR(300)   NOT NULL,
			metric_value    DECIMAL(28, 4)  NULL,
			entity_count    INT             NULL,
			action_page     NVARCHAR(100)   NULL,
			generated_at    DATETIMEOFFSET  NOT NULL,
			CONSTRAINT PK_fact_insights PRIMARY KEY (ou_id, insight_key)
		);";

    /// <summary>
    /// Drill-down rows behind each insight, tied to the headline by the shared insight_row_key.
    /// There is no primary key, so duplicates are possible. RecomputeInsightsSql groups or uses
    /// DISTINCT to avoid them. entity_type is 'debtor' with actor_id set or 'product' with
    /// product_id set, and the other id column stays NULL.
    /// </summary>
    private const string CreateFactInsightEntities = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_insight_entities')
		CREATE TABLE fact_insight_entities (
			ou_id           INT             NOT NULL,
			insight_key     NVARCHAR(50)    NOT NULL,
			insight_row_key AS (CAST(ou_id AS NVARCHAR(11)) + N'|' + insight_key) PERSISTED,
			entity_type     NVARCHAR(20)    NOT NULL,
			product_id      INT             NULL,
			actor_id        INT             NULL
		);";

    private const string RecomputeInsightsSql = @"
		TRUNCATE TABLE fact_insights;
		TRUNCATE TABLE fact_insight_entities;
		DECLARE @now DATETIMEOFFSET = SYSDATETIMEOFFSET();
		DECLARE @today DATE = CAST(SYSUTCDATETIME() AS DATE);

		-- Every rule is now evaluated PER ORGANIZATIONAL UNIT: set-based INSERT ... GROUP BY ou_id HAVING <trigger>
		-- instead of a scalar DECLARE + IF. A shop only gets a row when the rule fires for that shop, and the
		-- amount in its headline is its own. The entity inserts are restricted to the units that actually fired,
		-- so no orphan entities are left behind.

		-- Rule 1: debtor overdue > @debtorDays days (critical)
		INSERT INTO fact_insights (ou_id, insight_key, severity, sort_order, headline, metric_value, entity_count, action_page, generated_at)
		SELECT ou_id, 'ar_over_90', 'critical', 1,
			CONCAT(N'🔴 ', FORMAT(SUM(remaining_amount),'N0','da-DK'),' kr. debitor er mere end ', @debtorDays, ' dage forfalden'),
			SUM(remaining_amount), NULL, 'Debitor-bilag', @now
		FROM fact_open_items
		WHERE entry_kind = 2 AND due_date IS NOT NULL AND due_date < DATEADD(DAY, -@debtorDays, @today) AND ou_id IS NOT NULL
		GROUP BY ou_id
		HAVING SUM(remaining_amount) > 0;

		INSERT INTO fact_insight_entities (ou_id, insight_key, entity_type, actor_id)
		SELECT o.ou_id, 'ar_over_90', 'debtor', o.actor_id
		FROM fact_open_items o
		WHERE o.entry_kind = 2 AND o.due_date IS NOT NULL AND o.due_date < DATEADD(DAY, -@debtorDays, @today)
			AND o.actor_id IS NOT NULL
			AND EXISTS (SELECT 1 FROM fact_insights i WHERE i.insight_key = 'ar_over_90' AND i.ou_id = o.ou_id)
		GROUP BY o.ou_id, o.actor_id;

		-- Rule 2: products with negative DB (warning). ABC is a rolling trailing-12-month classification, so this
		-- counts the current loss-makers over the last 12 months — matches the ABC page (also rolling). Both are
		-- per unit now, so the two still agree.
		INSERT INTO fact_insights (ou_id, insight_key, severity, sort_order, headline, metric_value, entity_count, action_page, generated_at)
		SELECT ou_id, 'neg_db_products', 'warning', 3,
			CONCAT(N'🟠 ', COUNT(DISTINCT product_id),' produkter har negativt DB (', FORMAT(SUM(db_12mo),'N0','da-DK'),' kr.)'),
			SUM(db_12mo), COUNT(DISTINCT product_id), 'ABC-produkter', @now
		FROM fact_product_abc
		WHERE abc_class = 'D'
		GROUP BY ou_id;

		INSERT INTO fact_insight_entities (ou_id, insight_key, entity_type, product_id)
		SELECT DISTINCT ou_id, 'neg_db_products', 'product', product_id
		FROM fact_product_abc WHERE abc_class = 'D';

		-- Rule 3: stock older than @stockMonths months (warning) — effective_date = FIFO receipt date
		INSERT INTO fact_insights (ou_id, insight_key, severity, sort_order, headline, metric_value, entity_count, action_page, generated_at)
		SELECT ou_id, 'stock_over_24mo', 'warning', 4,
			CONCAT(N'🟠 ', FORMAT(SUM(remaining_value),'N0','da-DK'),' kr. lager er over ', @stockMonths, ' måneder gammelt'),
			SUM(remaining_value), NULL, 'Aldersfordelt lager', @now
		FROM fact_stock_aging
		WHERE effective_date < DATEADD(MONTH, -@stockMonths, @today) AND ou_id IS NOT NULL
		GROUP BY ou_id
		HAVING SUM(remaining_value) > 0;

		INSERT INTO fact_insight_entities (ou_id, insight_key, entity_type, product_id)
		SELECT a.ou_id, 'stock_over_24mo', 'product', a.product_id
		FROM fact_stock_aging a
		WHERE a.effective_date < DATEADD(MONTH, -@stockMonths, @today)
			AND EXISTS (SELECT 1 FROM fact_insights i WHERE i.insight_key = 'stock_over_24mo' AND i.ou_id = a.ou_id)
		GROUP BY a.ou_id, a.product_id;

		-- Rule 4: negative on-hand stock (warning). Already keyed per unit — a product is negative in a shop, not
		-- in the chain — so the count is simply that shop's.
		DROP TABLE IF EXISTS #negstock;
		SELECT ou_id, product_id
		INTO #negstock
		FROM fact_stock_entries
		WHERE ou_id IS NOT NULL
		GROUP BY ou_id, product_id
		HAVING SUM(count) < 0;

		INSERT INTO fact_insights (ou_id, insight_key, severity, sort_order, headline, metric_value, entity_count, action_page, generated_at)
		SELECT ou_id, 'neg_stock', 'warning', 5,
			CONCAT(N'🟠 ', COUNT(*),' varer har negativ lagerbeholdning'), COUNT(*), COUNT(*), 'Lager', @now
		FROM #negstock
		GROUP BY ou_id;

		INSERT INTO fact_insight_entities (ou_id, insight_key, entity_type, product_id)
		SELECT ou_id, 'neg_stock', 'product', product_id FROM #negstock;
		DROP TABLE #negstock;

		-- Rule 5: revenue missing seller > @sellerPct (info) — trailing 12 mo. The share is per unit: a shop that
		-- always records a seller should not be dragged into the warning by a shop that never does.
		DECLARE @maxd DATE = (SELECT MAX(effective_date) FROM fact_realized_revenue_lines);
		INSERT INTO fact_insights (ou_id, insight_key, severity, sort_order, headline, metric_value, entity_count, action_page, generated_at)
		SELECT ou_id, 'missing_seller', 'info', 6,
			CONCAT(N'🔵 ', FORMAT(SUM(CASE WHEN operator_id IS NULL THEN sales_amount_ex_vat ELSE 0 END) / SUM(sales_amount_ex_vat),'P1','da-DK'),' af omsætningen mangler sælgerangivelse'),
			SUM(CASE WHEN operator_id IS NULL THEN sales_amount_ex_vat ELSE 0 END) / SUM(sales_amount_ex_vat), NULL, 'Salgdashboard', @now
		FROM fact_realized_revenue_lines
		WHERE effective_date >= DATEADD(MONTH,-12,@maxd) AND ou_id IS NOT NULL
		GROUP BY ou_id
		HAVING SUM(sales_amount_ex_vat) > 0
			AND SUM(CASE WHEN operator_id IS NULL THEN sales_amount_ex_vat ELSE 0 END) / SUM(sales_amount_ex_vat) > @sellerPct;";
    /// <summary>
    /// Per-unit product figures, keyed by (ou_id, product_id), each carrying its product's single
    /// primary supplier. The amounts default to 0, so a row with only stock has zero DB and
    /// revenue. supplier_ou_key joins unit and supplier as text, so unit 3 and supplier 88 give
    /// '3|88', matching the scorecard key. If supplier_actor_id were NULL the key would be NULL,
    /// but RecomputeSupplierProductsSql only inserts rows that have a supplier.
    /// </summary>
    private const string CreateFactSupplierProducts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_supplier_products')
		CREATE TABLE fact_supplier_products (
			ou_id             INT             NOT NULL,
			product_id        INT             NOT NULL,
			supplier_actor_id INT             NULL,
			display_name      NVARCHAR(400)   NULL,
			db_12mo           DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			revenue_12mo      DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			stock_value       DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			dead_stock_value  DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			credit_note_lines INT             NOT NULL DEFAULT 0,
			supplier_ou_key   AS (CAST(ou_id AS NVARCHAR(11)) + N'|' + CAST(supplier_actor_id AS NVARCHAR(11))) PERSISTED,
			CONSTRAINT PK_fact_supplier_products PRIMARY KEY (ou_id, product_id)
		);";

    private const string RecomputeSupplierProductsSql = @"
		TRUNCATE TABLE fact_supplier_products;

		DECLARE @maxd DATE = (SELECT MAX(effective_date) FROM fact_realized_revenue_lines);
		DECLARE @start DATE = DATEADD(MONTH, -12, @maxd);
		DECLARE @today DATE = CAST(SYSUTCDATETIME() AS DATE);
		DECLARE @deadCut DATE = DATEADD(MONTH, -24, @today);

		-- one primary supplier per product (prefer is_main, then lowest row id)
		DROP TABLE IF EXISTS #map;
		SELECT product_id, supplier_actor_id
		INTO #map
		FROM (SELECT product_id, supplier_actor_id,
		             ROW_NUMBER() OVER (PARTITION BY product_id ORDER BY is_main DESC, id ASC) AS rn
		      FROM dim_product_suppliers) x
		WHERE rn = 1 AND supplier_actor_id IS NOT NULL;

		-- Everything below is per (organizational unit, product): the supplier map itself has no unit — a product
		-- has the same primary supplier everywhere — but the money does, and row-level security can only filter
		-- rows that name their unit. Product/supplier NAMES therefore still span the chain; the amounts do not.
		--
		-- product 12 mo DB + revenue (mirror of BI [DB] / [Omsætning ekskl. moms])
		DROP TABLE IF EXISTS #pdb;
		SELECT f.ou_id, f.product_id,
		    SUM(f.sales_amount_ex_vat)
		  - SUM(CASE WHEN f.included_in_db = 1 THEN f.cost_amount ELSE 0 END) AS db_12mo,
		    SUM(f.sales_amount_ex_vat) AS revenue_12mo
		INTO #pdb
		FROM fact_realized_revenue_lines f
		JOIN dim_products p ON p.product_id = f.product_id
		WHERE f.effective_date >= @start AND f.effective_date <= @maxd AND f.ou_id IS NOT NULL
		GROUP BY f.ou_id, f.product_id;

		-- current stock value + dead stock (>24 mo FIFO layers)
		DROP TABLE IF EXISTS #stk;
		SELECT ou_id, product_id,
		    SUM(remaining_value) AS stock_value,
		    SUM(CASE WHEN effective_date < @deadCut THEN remaining_value ELSE 0 END) AS dead_stock_value
		INTO #stk
		FROM fact_stock_aging
		WHERE ou_id IS NOT NULL
		GROUP BY ou_id, product_id;

		-- credit-note lines per product (negative invoice lines, trailing 12 mo). The unit comes from the
		-- invoice header — invoice lines carry no unit of their own.
		DROP TABLE IF EXISTS #cn;
		SELECT i.ou_id, il.product_id, COUNT(*) AS credit_note_lines
		INTO #cn
		FROM fact_invoice_lines il
		JOIN fact_invoices i ON i.id = il.invoice_id
		WHERE il.amount_ex_vat < 0 AND i.invoice_date >= @start AND i.ou_id IS NOT NULL
		GROUP BY i.ou_id, il.product_id;

		-- The driver is now the union of unit/product keys that HAVE a signal, joined back to the supplier map.
		-- (It used to be driven by the map itself, which has no unit.) Same resulting set: a row still requires
		-- both a primary supplier and some activity.
		DROP TABLE IF EXISTS #keys;
		SELECT ou_id, product_id INTO #keys FROM (
		    SELECT ou_id, product_id FROM #pdb
		    UNION SELECT ou_id, product_id FROM #stk
		    UNION SELECT ou_id, product_id FROM #cn) u;

		INSERT INTO fact_supplier_products (ou_id, product_id, supplier_actor_id, display_name, db_12mo, revenue_12mo, stock_value, dead_stock_value, credit_note_lines)
		SELECT k.ou_id, k.product_id, m.supplier_actor_id, dp.display_name,
		    ISNULL(d.db_12mo, 0), ISNULL(d.revenue_12mo, 0),
		    ISNULL(s.stock_value, 0), ISNULL(s.dead_stock_value, 0),
		    ISNULL(c.credit_note_lines, 0)
		FROM #keys k
		JOIN #map m ON m.product_id = k.product_id
		LEFT JOIN dim_products dp ON dp.product_id = k.product_id
		LEFT JOIN #pdb d ON d.ou_id = k.ou_id AND d.product_id = k.product_id
		LEFT JOIN #stk s ON s.ou_id = k.ou_id AND s.product_id = k.product_id
		LEFT JOIN #cn  c ON c.ou_id = k.ou_id AND c.product_id = k.product_id
		WHERE ISNULL(d.db_12mo, 0) <> 0
		   OR ISNULL(d.revenue_12mo, 0) <> 0
		   OR ISNULL(s.stock_value, 0) <> 0
		   OR ISNULL(c.credit_note_lines, 0) > 0;

		DROP TABLE #map; DROP TABLE #pdb; DROP TABLE #stk; DROP TABLE #cn; DROP TABLE #keys;";
    /// <summary>
    /// Per-unit supplier scorecard keyed by (ou_id, supplier_actor_id). DPO is stored both as
    /// dpo_days_sum and dpo_invoice_count and as the rounded avg_dpo_days, which is NULL when no
    /// paid invoice qualified. The on-time counters are separate integers so ratios can be taken at
    /// any grain. Column order matters because RecomputeSupplierScorecardSql inserts without a
    /// column list.
    /// </summary>
    private const string CreateFactSupplierScorecard = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_supplier_scorecard')
		CREATE TABLE fact_supplier_scorecard (
			ou_id                INT             NOT NULL,
			supplier_actor_id    INT             NOT NULL,
			supplier_name        NVARCHAR(200)   NULL,
			spend_12mo           DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			num_products         INT             NOT NULL DEFAULT 0,
			db_12mo              DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			revenue_12mo         DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			loss_products        INT             NOT NULL DEFAULT 0,
			stock_value          DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			dead_stock_value     DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			creditor_balance     DECIMAL(28, 4)  NOT NULL DEFAULT 0,
			avg_dpo_days         INT             NULL,
			dpo_days_sum         BIGINT          NOT NULL DEFAULT 0,
			dpo_invoice_count    INT             NOT NULL DEFAULT 0,
			ontime_hits          INT             NOT NULL DEFAULT 0,
			ontime_lines         INT             NOT NULL DEFAULT 0,
			delivery_lines       INT             NOT NULL DEFAULT 0,
			credit_note_lines    INT             NOT NULL DEFAULT 0,
			credit_note_products INT             NOT NULL DEFAULT 0,
			generated_at         DATETIMEOFFSET  NOT NULL,
			supplier_ou_key      AS (CAST(ou_id AS NVARCHAR(11)) + N'|' + CAST(supplier_actor_id AS NVARCHAR(11))) PERSISTED,
			CONSTRAINT PK_fact_supplier_scorecard PRIMARY KEY (ou_id, supplier_actor_id)
		);";

    /// <summary>
    /// Rebuilds the scorecard. It reads fact_supplier_products, so RecomputeSupplierProductsSql
    /// must run first. The window ends at the latest purchase invoice date. Creditor open items are
    /// stored negative and negated, so -5,000 becomes 5,000 owed. DPO keeps gaps of 0 to 365 days:
    /// two invoices paid after 20 and 41 days give a sum of 61, a count of 2 and an average of 31.
    /// #sup drops NULL suppliers. The INSERT has no column list and relies on the table's column
    /// order, skipping the computed key, so any new column needs a matching SELECT position.
    /// </summary>
    private const string RecomputeSupplierScorecardSql = @"
		TRUNCATE TABLE fact_supplier_scorecard;
		DECLARE @now DATETIMEOFFSET = SYSDATETIMEOFFSET();
		DECLARE @pmaxd DATE = (SELECT MAX(invoice_date) FROM fact_purchase_invoices);
		DECLARE @pstart DATE = DATEADD(MONTH, -12, @pmaxd);

		-- All aggregates below are per (organizational unit, supplier), so row-level security can filter them.
		--
		-- product metrics rolled up to supplier. num_products / loss_products / credit_note_products are counts
		-- WITHIN one unit: summing them across units would double-count a product sold in several shops, so the
		-- report counts distinct products over fact_supplier_products instead (see _Leverandør).
		DROP TABLE IF EXISTS #prod;
		SELECT ou_id, supplier_actor_id,
		    COUNT(*) AS num_products,
		    SUM(db_12mo) AS db_12mo,
		    SUM(revenue_12mo) AS revenue_12mo,
		    SUM(CASE WHEN db_12mo < 0 THEN 1 ELSE 0 END) AS loss_products,
		    SUM(stock_value) AS stock_value,
		    SUM(dead_stock_value) AS dead_stock_value,
		    SUM(credit_note_lines) AS credit_note_lines,
		    SUM(CASE WHEN credit_note_lines > 0 THEN 1 ELSE 0 END) AS credit_note_products
		INTO #prod
		FROM fact_supplier_products
		GROUP BY ou_id, supplier_actor_id;

		-- spend: purchase invoices, trailing 12 mo
		DROP TABLE IF EXISTS #spend;
		SELECT ou_id, supplier_actor_id, SUM(total_amount) AS spend_12mo
		INTO #spend
		FROM fact_purchase_invoices
		WHERE invoice_date >= @pstart AND ou_id IS NOT NULL
		GROUP BY ou_id, supplier_actor_id;

		-- creditor balance: open items kind=3 (stored negative → negate to positive owed)
		DROP TABLE IF EXISTS #cred;
		SELECT ou_id, actor_id AS supplier_actor_id, -SUM(remaining_amount) AS creditor_balance
		INTO #cred
		FROM fact_open_items
		WHERE entry_kind = 3 AND ou_id IS NOT NULL
		GROUP BY ou_id, actor_id;

		-- actual DPO: days invoice_date→payment_date on paid invoices (trailing 12 mo, sane range). Stored as the
		-- two components rather than an average: averaging per-unit averages across units is plain wrong, so the
		-- report divides SUM(days) by SUM(invoices) and gets the same number at every grain. avg_dpo_days is kept
		-- as the ready-made per-unit average as well — the model's English Q&A metadata binds to that column.
		DROP TABLE IF EXISTS #dpo;
		SELECT ou_id, supplier_actor_id,
		    SUM(CAST(DATEDIFF(DAY, invoice_date, payment_date) AS BIGINT)) AS dpo_days_sum,
		    COUNT(*) AS dpo_invoice_count
		INTO #dpo
		FROM fact_purchase_invoices
		WHERE payment_date IS NOT NULL
		    AND invoice_date >= @pstart
		    AND ou_id IS NOT NULL
		    AND DATEDIFF(DAY, invoice_date, payment_date) BETWEEN 0 AND 365
		GROUP BY ou_id, supplier_actor_id;

		-- on-time delivery: delivered lines vs the order line's expected date (sparsely filled today)
		DROP TABLE IF EXISTS #ot;
		SELECT d.ou_id, d.supplier_actor_id,
		    COUNT(*) AS delivery_lines,
		    SUM(CASE WHEN ol.expected_delivery_date IS NOT NULL THEN 1 ELSE 0 END) AS ontime_lines,
		    SUM(CASE WHEN ol.expected_delivery_date IS NOT NULL AND d.delivery_date <= ol.expected_delivery_date THEN 1 ELSE 0 END) AS ontime_hits
		INTO #ot
		FROM fact_purchase_delivery_lines dl
		JOIN fact_purchase_deliveries d ON d.id = dl.purchase_delivery_id
		LEFT JOIN fact_purchase_order_lines ol ON ol.id = dl.purchase_order_item_id
		WHERE d.ou_id IS NOT NULL
		GROUP BY d.ou_id, d.supplier_actor_id;

		-- supplier universe = every unit/supplier pair appearing in any source
		DROP TABLE IF EXISTS #sup;
		SELECT DISTINCT ou_id, supplier_actor_id INTO #sup FROM (
		    SELECT ou_id, supplier_actor_id FROM #prod
		    UNION SELECT ou_id, supplier_actor_id FROM #spend
		    UNION SELECT ou_id, supplier_actor_id FROM #cred
		    UNION SELECT ou_id, supplier_actor_id FROM #ot) u
		WHERE supplier_actor_id IS NOT NULL;

		INSERT INTO fact_supplier_scorecard
		SELECT s.ou_id,
		    s.supplier_actor_id,
		    a.actor_text,
		    ISNULL(sp.spend_12mo, 0),
		    ISNULL(pr.num_products, 0),
		    ISNULL(pr.db_12mo, 0),
		    ISNULL(pr.revenue_12mo, 0),
		    ISNULL(pr.loss_products, 0),
		    ISNULL(pr.stock_value, 0),
		    ISNULL(pr.dead_stock_value, 0),
		    ISNULL(cr.creditor_balance, 0),
		    CASE WHEN dpo.dpo_invoice_count > 0 THEN CAST(ROUND(CAST(dpo.dpo_days_sum AS FLOAT) / dpo.dpo_invoice_count, 0) AS INT) END,
		    ISNULL(dpo.dpo_days_sum, 0),
		    ISNULL(dpo.dpo_invoice_count, 0),
		    ISNULL(ot.ontime_hits, 0),
		    ISNULL(ot.ontime_lines, 0),
		    ISNULL(ot.delivery_lines, 0),
		    ISNULL(pr.credit_note_lines, 0),
		    ISNULL(pr.credit_note_products, 0),
		    @now
		FROM #sup s
		LEFT JOIN dim_actors a ON a.actor_id = s.supplier_actor_id
		LEFT JOIN #prod pr ON pr.ou_id = s.ou_id AND pr.supplier_actor_id = s.supplier_actor_id
		LEFT JOIN #spend sp ON sp.ou_id = s.ou_id AND sp.supplier_actor_id = s.supplier_actor_id
		LEFT JOIN #cred cr ON cr.ou_id = s.ou_id AND cr.supplier_actor_id = s.supplier_actor_id
		LEFT JOIN #dpo dpo ON dpo.ou_id = s.ou_id AND dpo.supplier_actor_id = s.supplier_actor_id
		LEFT JOIN #ot ot ON ot.ou_id = s.ou_id AND ot.supplier_actor_id = s.supplier_actor_id;

		DROP TABLE #prod; DROP TABLE #spend; DROP TABLE #cred; DROP TABLE #dpo; DROP TABLE #ot; DROP TABLE #sup;";
    /// <summary>
    /// Tenant-level settings. The table has no key, so nothing here limits it to one row. Both
    /// columns are nullable. credit_limit is added to older tables by MigrateAddTenantCreditLimit.
    /// TruncateAllStatements does not clear this table.
    /// </summary>
    private const string CreateDimTenant = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_tenant')
		CREATE TABLE dim_tenant (
			tenant_name   NVARCHAR(200)   NULL,
			credit_limit  DECIMAL(18, 2)  NULL
		);";
    // Migration: dim_tenant gained credit_limit (per-customer credit_limit KPIs). IF NOT EXISTS-guarded so re-running
    // is a no-op.
    private const string MigrateAddTenantCreditLimit = @"
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_tenant')
		   AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_tenant') AND name = 'credit_limit')
			ALTER TABLE dim_tenant ADD credit_limit DECIMAL(18, 2) NULL;";

    /// <summary>
    /// Per-unit customer ABC with key (ou_id, actor_id), so a customer buying in several units gets
    /// a separate class in each. Rank and cumulative share stay NULL for the 'D' rows that hold
    /// zero or negative margin. Older shapes are dropped by the ABC migrations before this guarded
    /// create can build the current one.
    /// </summary>
    private const string CreateFactCustomerAbc = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_customer_abc')
		CREATE TABLE fact_customer_abc (
			ou_id        INT              NOT NULL,
			actor_id     INT              NOT NULL,
			db_12mo      DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			db_rank      INT              NULL,
			cum_db_pct   DECIMAL(9, 6)    NULL,
			abc_class    NVARCHAR(1)      NULL,
			CONSTRAINT PK_fact_customer_abc PRIMARY KEY (ou_id, actor_id)
		);";

    /// <summary>
    /// Same classification as the product ABC, but grouped by customer actor. Lines without an
    /// actor or unit are skipped, and the inner join to dim_products drops lines whose product is
    /// unknown. With customer margins 800, 150 and 50 in one unit, the shares are 0.8, 0.95 and
    /// 1.0, giving A, B and C, because the A and B limits are inclusive. Customers whose
    /// twelve-month margin is zero or negative are stored as 'D' with no rank.
    /// </summary>
    private const string RecomputeCustomerAbcSql = @"
		TRUNCATE TABLE fact_customer_abc;

		-- Rolling trailing-12-month classification from the latest data point (NOT per fiscal year) — see
		-- RecomputeProductAbcSql. db_12mo = DB over the last 12 months.
		DECLARE @maxd DATE = (SELECT MAX(effective_date) FROM fact_realized_revenue_lines);
		DECLARE @start DATE = DATEADD(MONTH, -12, @maxd);

		-- Per organizational unit, ranked within the unit — same reasoning as RecomputeProductAbcSql.
		DROP TABLE IF EXISTS #cdb;
		SELECT f.ou_id, f.actor_id,
		    SUM(f.sales_amount_ex_vat)
		  - SUM(CASE WHEN f.included_in_db = 1 THEN f.cost_amount ELSE 0 END) AS db_12mo
		INTO #cdb
		FROM fact_realized_revenue_lines f
		JOIN dim_products p ON p.product_id = f.product_id
		WHERE f.actor_id IS NOT NULL AND f.ou_id IS NOT NULL
		    AND f.effective_date >= @start AND f.effective_date <= @maxd
		GROUP BY f.ou_id, f.actor_id;

		INSERT INTO fact_customer_abc (ou_id, actor_id, db_12mo, db_rank, cum_db_pct, abc_class)
		SELECT ou_id, actor_id, db_12mo, db_rank,
		    CAST(cum_db / NULLIF(tot_db, 0) AS DECIMAL(9, 6)),
		    CASE WHEN cum_db / NULLIF(tot_db, 0) <= 0.8  THEN 'A'
		         WHEN cum_db / NULLIF(tot_db, 0) <= 0.95 THEN 'B'
		         ELSE 'C' END
		FROM (
		    SELECT ou_id, actor_id, db_12mo,
		        ROW_NUMBER() OVER (PARTITION BY ou_id ORDER BY db_12mo DESC) AS db_rank,
		        SUM(db_12mo) OVER (PARTITION BY ou_id ORDER BY db_12mo DESC ROWS UNBOUNDED PRECEDING) AS cum_db,
		        SUM(db_12mo) OVER (PARTITION BY ou_id) AS tot_db
		    FROM #cdb WHERE db_12mo > 0
		) pos;

		INSERT INTO fact_customer_abc (ou_id, actor_id, db_12mo, db_rank, cum_db_pct, abc_class)
		SELECT ou_id, actor_id, db_12mo, NULL, NULL, 'D'
		FROM #cdb WHERE db_12mo <= 0;

		DROP TABLE #cdb;";

    // Standing recurring billing as a monthly cash-forecast inflow: one row per customer, unit and month.
    // Filtered by row-level security (ou_id).
    private const string CreateFactSubscriptionForecast = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_subscription_forecast')
		CREATE TABLE fact_subscription_forecast (
			customer_actor_id  INT              NOT NULL,
			ou_id              INT              NULL,
			billing_month      DATE             NOT NULL,
			amount_incl_vat    DECIMAL(28, 4)   NOT NULL DEFAULT 0
		);";
    // Dimension 'Medarbejdere: Timepris-produkter' — per employee, the hour products the employee itself holds as PRIMARY
    // (is_default_product) hour-product rows (TypeId=2).
    private const string CreateDimAssigneeHourProducts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_assignee_hour_products')
		CREATE TABLE dim_assignee_hour_products (
			employee_id   INT              NOT NULL,
			product_id    INT              NOT NULL,
			CONSTRAINT PK_dim_assignee_hour_products PRIMARY KEY (employee_id, product_id)
		);";
    /// <summary>
    /// Payment methods keyed by id. type is required while system_name and display_name may be
    /// NULL, and is_enabled is stored as given. fact_pos_payments.payment_option_id refers to these
    /// rows, so disabled options stay for historic payments. TruncateAllStatements clears this
    /// table first, with DELETE.
    /// </summary>
    private const string CreateDimPaymentOptions = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_payment_options')
		CREATE TABLE dim_payment_options (
			id            INT              NOT NULL,
			system_name   NVARCHAR(50)     NULL,
			display_name  NVARCHAR(255)    NULL,
			type          NVARCHAR(50)     NOT NULL,
			is_enabled    BIT              NOT NULL,
			CONSTRAINT PK_dim_payment_options PRIMARY KEY (id)
		);";
    /// <summary>
    /// Action codes keyed by id, with the account they book to in account_number. is_cost_only,
    /// use_cost_price and exempt_vat are required flags. Sales order lines and invoice lines refer
    /// to a code through action_code_id, which CreateIndexes indexes on both tables.
    /// </summary>
    private const string CreateDimActionCodes = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_action_codes')
		CREATE TABLE dim_action_codes (
			id              INT              NOT NULL,
			system_name     NVARCHAR(100)    NULL,
			display_name    NVARCHAR(255)    NULL,
			account_number  INT              NULL,
			is_cost_only    BIT              NOT NULL,
			use_cost_price  BIT              NOT NULL,
			exempt_vat      BIT              NOT NULL,
			CONSTRAINT PK_dim_action_codes PRIMARY KEY (id)
		);";

    /// <summary>
    /// Sales price types. Here system_name is required, unlike most dimensions in this batch set,
    /// and CreateIndexes indexes it for lookups by name. kind separates ordinal from interval
    /// types. dim_product_price_preferences holds both the active type and the ordinal type beneath
    /// it.
    /// </summary>
    private const string CreateDimSalesPriceTypes = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_sales_price_types')
		CREATE TABLE dim_sales_price_types (
			id            INT              NOT NULL,
			system_name   NVARCHAR(128)    NOT NULL,
			display_name  NVARCHAR(255)    NOT NULL,
			kind          NVARCHAR(20)     NOT NULL,    -- Ordinal / Interval
			is_enabled    BIT              NOT NULL,
			is_system     BIT              NOT NULL,
			CONSTRAINT PK_dim_sales_price_types PRIMARY KEY (id)
		);";

    /// <summary>
    /// Price rows per product, optional variant, unit and price type. quantity is the interval
    /// breakpoint and stays NULL for ordinal types, so one product can have several rows for one
    /// interval type at different quantities. is_applicable is stored per row. key_product_ou gives
    /// the same 'product_unit' text key as the other product-by-unit tables.
    /// </summary>
    private const string CreateDimProductPrices = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_prices')
		CREATE TABLE dim_product_prices (
			id                    INT              NOT NULL,
			product_id            INT              NOT NULL,
			variant_id            INT              NULL,
			ou_id                 INT              NOT NULL,
			sales_price_type_id   INT              NOT NULL,
			amount                DECIMAL(18, 3)   NOT NULL,
			quantity              DECIMAL(18, 3)   NULL,        -- only set for interval price types
			is_applicable         BIT              NOT NULL,
			updated_at            DATETIMEOFFSET   NULL,
			key_product_ou        AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_dim_product_prices PRIMARY KEY (id)
		);";

    /// <summary>
    /// Reorder quantities per product or variant and unit. The sign of id separates product-level
    /// rows from variant-level rows, so the two kinds cannot share a key. Min and max are required.
    /// use_settings decides whether they apply at all, and a NULL packet size means no rounding to
    /// a packet.
    /// </summary>
    private const string CreateDimPurchaseQuantitySettings = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_purchase_quantity_settings')
		CREATE TABLE dim_purchase_quantity_settings (
			id                   INT              NOT NULL,    -- +product row, -variant row
			product_id           INT              NOT NULL,
			variant_id           INT              NULL,        -- NULL = product-level row
			ou_id                INT              NOT NULL,
			min_quantity         INT              NOT NULL,
			max_quantity         INT              NOT NULL,
			delivery_packet_size INT              NULL,        -- NULL = no packet rounding
			use_settings         BIT              NOT NULL,
			key_product_ou       AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_dim_purchase_quantity_settings PRIMARY KEY (id)
		);";

    /// <summary>
    /// Holds, per product or variant and unit, the sales price type currently in use. When that
    /// type is an interval type, current_ordinal_price_type_id still names the ordinal type beneath
    /// it. CreateIndexes indexes the ordinal id separately for joins from the type side.
    /// </summary>
    private const string CreateDimProductPricePreferences = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_price_preferences')
		CREATE TABLE dim_product_price_preferences (
			id                                INT              NOT NULL,
			product_id                        INT              NOT NULL,
			variant_id                        INT              NULL,         -- NULL = product-level preferences
			ou_id                             INT              NOT NULL,
			current_sales_price_type_id       INT              NOT NULL,     -- the active type (can be interval)
			current_ordinal_price_type_id     INT              NOT NULL,     -- the active ordinal underneath
			key_product_ou                    AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_dim_product_price_preferences PRIMARY KEY (id)
		);";

    /// <summary>
    /// One stored sales price amount per row, tied to a product and unit but with no variant or
    /// price type column. key_product_ou lets the report join it with the other product-by-unit
    /// tables.
    /// </summary>
    private const string CreateDimProductSalesPriceValues = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_sales_price_values')
		CREATE TABLE dim_product_sales_price_values (
			id                    INT              NOT NULL,
			product_id            INT              NOT NULL,
			ou_id                 INT              NOT NULL,
			sales_price_amount    DECIMAL(18, 3)   NOT NULL,
			key_product_ou        AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_dim_product_sales_price_values PRIMARY KEY (id)
		);";

    /// <summary>
    /// Calendar dimension with one row per date as the key. year_month packs year and month as one
    /// integer, so March in year Y is Y*100+3. month_label is the 'yyyy-MM' text. day_of_week runs
    /// 1 to 7 from Monday, and is_weekend marks 6 and 7. Month and day names are Danish, from the
    /// 'da-DK' culture.
    /// </summary>
    private const string CreateDimDate = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_date')
		CREATE TABLE dim_date (
			date          DATE          NOT NULL,
			year          INT           NOT NULL,
			quarter       INT           NOT NULL,
			quarter_name  NVARCHAR(10)  NOT NULL,
			month         INT           NOT NULL,
			month_name    NVARCHAR(20)  NOT NULL,
			year_month    INT           NOT NULL,
			month_label   NVARCHAR(7)   NOT NULL,
			day           INT           NOT NULL,
			day_of_week   INT           NOT NULL,
			day_name      NVARCHAR(20)  NOT NULL,
			iso_week      INT           NOT NULL,
			is_weekend    BIT           NOT NULL,
			CONSTRAINT PK_dim_date PRIMARY KEY (date)
		);";

    private const string PopulateDimDate = @"
		IF NOT EXISTS (SELECT 1 FROM dim_date)
		BEGIN
			;WITH dates AS (
				SELECT CAST('2000-01-01' AS DATE) AS d
				UNION ALL
				SELECT DATEADD(DAY, 1, d) FROM dates WHERE d < '2049-12-31'
			)
			INSERT INTO dim_date (date, year, quarter, quarter_name, month, month_name, year_month, month_label, day, day_of_week, day_name, iso_week, is_weekend)
			SELECT
				dt.d,
				YEAR(dt.d),
				DATEPART(QUARTER, dt.d),
				'Q' + CAST(DATEPART(QUARTER, dt.d) AS NVARCHAR(1)),
				MONTH(dt.d),
				FORMAT(dt.d, 'MMMM', 'da-DK'),
				YEAR(dt.d) * 100 + MONTH(dt.d),
				FORMAT(dt.d, 'yyyy-MM'),
				DAY(dt.d),
				((DATEDIFF(DAY, '17530101', dt.d) % 7) + 1),
				FORMAT(dt.d, 'dddd', 'da-DK'),
				DATEPART(ISO_WEEK, dt.d),
				CASE WHEN ((DATEDIFF(DAY, '17530101', dt.d) % 7) + 1) IN (6, 7) THEN 1 ELSE 0 END
			FROM dates dt
			OPTION (MAXRECURSION 0);
		END";

    /// <summary>
    /// Adds five benchmark columns in one ALTER, all nullable, so existing product rows keep NULLs
    /// until new values are written. The guard checks benchmark_median alone. A table that already
    /// has that column skips the whole statement even if another benchmark column is absent.
    /// </summary>
    private const string MigrateAddProductBenchmark = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_products') AND name = 'benchmark_median')
			ALTER TABLE dim_products ADD
				benchmark_p25         DECIMAL(28,6)  NULL,
				benchmark_median      DECIMAL(28,6)  NULL,
				benchmark_p75         DECIMAL(28,6)  NULL,
				benchmark_reliability NVARCHAR(10)   NULL,
				benchmark_updated_at  DATETIMEOFFSET NULL;";

    /// <summary>
    /// Bridge from a period label to the dates it covers, used as a period picker. A date appears
    /// under several labels, for example current week, current month and current fiscal year at
    /// once. There is no key, and sort gives the display order of labels.
    /// </summary>
    private const string CreateBroPeriodeDato = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'bro_periode_dato')
		CREATE TABLE bro_periode_dato (
			label  NVARCHAR(50)  NOT NULL,
			sort   INT           NOT NULL,
			date   DATE          NOT NULL
		);";

    private const string RecomputeBroPeriodeDatoSql = @"
		TRUNCATE TABLE bro_periode_dato;
		DECLARE @today DATE = CAST(SYSUTCDATETIME() AS DATE);
		DECLARE @curFy INT = (SELECT fiscal_year FROM dim_date WHERE date = @today);
		DECLARE @curStart DATE = (SELECT MIN(date) FROM dim_date WHERE fiscal_year = @curFy);
		DECLARE @todayIdx INT = DATEDIFF(DAY, @curStart, @today);
		DECLARE @lastStart DATE = (SELECT MIN(date) FROM dim_date WHERE fiscal_year = @curFy - 1);
		DECLARE @lastCutoff DATE = DATEADD(DAY, @todayIdx, @lastStart);

		-- Full fiscal years up to and including the current one (one row per date in that year).
		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT
			CASE d.fiscal_year - @curFy WHEN 0 THEN N'Indeværende år' WHEN -1 THEN N'Sidste år' ELSE d.fiscal_year_label END,
			CASE d.fiscal_year - @curFy WHEN 0 THEN 0 WHEN -1 THEN 2 ELSE 4 + (@curFy - d.fiscal_year) END,
			d.date
		FROM dim_date d
		WHERE d.fiscal_year <= @curFy;

		-- Indeværende år til dato (current fiscal year, dates up to today).
		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT N'Indeværende år til dato', 1, d.date
		FROM dim_date d
		WHERE d.fiscal_year = @curFy AND d.date <= @today;

		-- Sidste år til dato (last fiscal year, dates up to the same fiscal-day cutoff last year).
		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT N'Sidste år til dato', 3, d.date
		FROM dim_date d
		WHERE d.fiscal_year = @curFy - 1 AND d.date <= @lastCutoff;

		-- Short calendar buckets, negative sort so they lead the dropdown ahead of the fiscal years.
		-- Week starts Monday, derived from a known Monday (1900-01-01) so @@DATEFIRST cannot skew it.
		DECLARE @weekStart DATE = DATEADD(DAY, -(DATEDIFF(DAY, '19000101', @today) % 7), @today);
		DECLARE @monthStart DATE = DATEFROMPARTS(YEAR(@today), MONTH(@today), 1);

		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT N'Indeværende uge', -4, d.date
		FROM dim_date d
		WHERE d.date >= @weekStart AND d.date < DATEADD(DAY, 7, @weekStart);

		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT N'Sidste uge', -3, d.date
		FROM dim_date d
		WHERE d.date >= DATEADD(DAY, -7, @weekStart) AND d.date < @weekStart;

		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT N'Indeværende måned', -2, d.date
		FROM dim_date d
		WHERE d.date >= @monthStart AND d.date < DATEADD(MONTH, 1, @monthStart);

		INSERT INTO bro_periode_dato (label, sort, date)
		SELECT N'Sidste måned', -1, d.date
		FROM dim_date d
		WHERE d.date >= DATEADD(MONTH, -1, @monthStart) AND d.date < @monthStart;";

    /// <summary>
    /// Search tags keyed by tag_id. tag_type_id and tag_type_name are stored together on the row
    /// rather than in a separate table. is_web and is_brand default to 0, and parent_tag_id allows
    /// a tag tree.
    /// </summary>
    private const string CreateDimSearchTags = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_search_tags')
		CREATE TABLE dim_search_tags (
			tag_id          INT              NOT NULL,
			display_name    NVARCHAR(255)    NULL,
			tag_type_id     INT              NULL,
			tag_type_name   NVARCHAR(255)    NULL,
			is_web          BIT              NOT NULL DEFAULT 0,
			is_brand        BIT              NOT NULL DEFAULT 0,
			parent_tag_id   INT              NULL,
			CONSTRAINT PK_dim_search_tags PRIMARY KEY (tag_id)
		);";

    /// <summary>
    /// Many-to-many link between products and tags. The key (product_id, tag_id) serves lookups by
    /// product and stops a pair being stored twice. The extra index on tag_id serves the reverse
    /// lookup. The index has its own name guard, so it is created even when the table already
    /// existed.
    /// </summary>
    private const string CreateBridgeProductSearchTags = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'bridge_product_search_tags')
		CREATE TABLE bridge_product_search_tags (
			product_id  INT  NOT NULL,
			tag_id      INT  NOT NULL,
			CONSTRAINT PK_bridge_product_search_tags PRIMARY KEY (product_id, tag_id)
		);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_bridge_product_search_tags_tag')
			CREATE INDEX IX_bridge_product_search_tags_tag ON bridge_product_search_tags (tag_id);";

    /// <summary>
    /// One row per financial and stock metadata pair, including pairs where one side is NULL.
    /// PopulateDwMetaSql truncates and refills it each run and numbers dw_meta_id by display order,
    /// so the same pair can receive a different id on another run. display_name is wide enough to
    /// hold both names joined by ' - '.
    /// </summary>
    private const string CreateDimDwMeta = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_dw_meta')
		CREATE TABLE dim_dw_meta (
			dw_meta_id         INT              NOT NULL,
			financial_meta_id  INT              NULL,
			stock_meta_id      INT              NULL,
			display_name       NVARCHAR(511)    NULL,
			CONSTRAINT PK_dim_dw_meta PRIMARY KEY (dw_meta_id)
		);";

    /// <summary>
    /// Account groups. system_name identifies built-in groups: PopulateDwMetaSql finds the booked
    /// stock balance through the group whose system_name is 'Inventory'. A group can carry its own
    /// metadata_record_id and name.
    /// </summary>
    private const string CreateDimAccountGroups = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_account_groups')
		CREATE TABLE dim_account_groups (
			group_id              INT              NOT NULL,
			system_name           NVARCHAR(100)    NULL,
			display_name          NVARCHAR(255)    NULL,
			is_system             BIT              NOT NULL DEFAULT 0,
			metadata_record_id    INT              NULL,
			metadata_record_name  NVARCHAR(255)    NULL,
			modified_at           DATETIMEOFFSET   NULL,
			CONSTRAINT PK_dim_account_groups PRIMARY KEY (group_id)
		);";

    /// <summary>
    /// Links account groups to accounts. The key (group_id, account_id) answers which accounts a
    /// group holds, and stops a pair being stored twice. The extra index on account_id answers the
    /// reverse, which groups an account is in.
    /// </summary>
    private const string CreateBridgeAccountGroupAccounts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'bridge_account_group_accounts')
		CREATE TABLE bridge_account_group_accounts (
			group_id    INT  NOT NULL,
			account_id  INT  NOT NULL,
			CONSTRAINT PK_bridge_account_group_accounts PRIMARY KEY (group_id, account_id)
		);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_bridge_account_group_accounts_account')
			CREATE INDEX IX_bridge_account_group_accounts_account ON bridge_account_group_accounts (account_id);";

    /// <summary>
    /// General ledger lines keyed by id. amount is DECIMAL(18,2) and appendix_no is required.
    /// key_accounting_appendix joins metadata id and appendix number as text: metadata 12 and
    /// appendix 345 give '12_345', and a NULL metadata id becomes '0_345'. Two 20-character parts
    /// and an underscore fit the NVARCHAR(41) key columns elsewhere. PopulateDwMetaSql sums amount
    /// per day for Inventory accounts to build booked_value_total.
    /// </summary>
    private const string CreateFactFinancialEntries = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_financial_entries')
		CREATE TABLE fact_financial_entries (
			id                     INT                NOT NULL,
			financial_date         DATE               NOT NULL,
			booked_at              DATE               NULL,
			account_id             INT                NOT NULL,
			ou_id                  INT                NOT NULL,
			actor_id               INT                NULL,
			entry_kind             TINYINT            NOT NULL,
			amount                 DECIMAL(18, 2)     NOT NULL,
			due_date               DATE               NULL,
			appendix_no            INT                NOT NULL,
			instance_id            INT                NULL,
			related_instance_id    INT                NULL,
			created_at             DATETIMEOFFSET     NOT NULL,
			description            NVARCHAR(2500)     NULL,
			invoice_identifier     NVARCHAR(100)      NULL,
			metadata_record_id     INT                NULL,
			metadata_record_name   NVARCHAR(255)      NULL,
			key_accounting_appendix AS CAST(COALESCE(metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(appendix_no AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_fact_financial_entries PRIMARY KEY (id)
		);";

    /// <summary>
    /// Open debtor and creditor items keyed by entry_id. entry_kind 2 is read as debtor and 3 as
    /// creditor by the recompute batches, which also expect creditor remaining_amount to be stored
    /// negative. invoice_id and purchase_invoice_id point at the document the item came from.
    /// key_accounting_appendix uses the same '0_' default for a NULL metadata id as the ledger.
    /// </summary>
    private const string CreateFactOpenItems = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_open_items')
		CREATE TABLE fact_open_items (
			entry_id             INT              NOT NULL,
			actor_id             INT              NULL,
			ou_id                INT              NOT NULL,
			account_number       INT              NULL,
			entry_kind           TINYINT          NOT NULL,
			financial_date       DATE             NOT NULL,
			due_date             DATE             NULL,
			amount               DECIMAL(18, 2)   NOT NULL,
			remaining_amount     DECIMAL(18, 2)   NOT NULL,
			due_days             INT              NULL,
			appendix_no          INT              NULL,
			booked_at            DATE             NULL,
			description          NVARCHAR(2500)   NULL,
			invoice_identifier   NVARCHAR(100)    NULL,
			account_name         NVARCHAR(255)    NULL,
			metadata_record_id   INT              NULL,
			metadata_record_name NVARCHAR(255)    NULL,
			invoice_id           INT              NULL,
			purchase_invoice_id  INT              NULL,
			key_accounting_appendix AS CAST(COALESCE(metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(appendix_no AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_fact_open_items PRIMARY KEY (entry_id)
		);";

    /// <summary>
    /// Movements on open items. There is no primary key, so one entry_id can have many rows, one
    /// per movement, told apart by movement_kind and movement_date. entry_amount is nullable and
    /// carries the parent item's amount when known.
    /// </summary>
    private const string CreateFactOpenItemMovements = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_open_item_movements')
		CREATE TABLE fact_open_item_movements (
			entry_id        INT              NOT NULL,
			movement_kind   TINYINT          NOT NULL,
			actor_id        INT              NULL,
			ou_id           INT              NOT NULL,
			account_number  INT              NULL,
			entry_kind      TINYINT          NOT NULL,
			entry_date      DATE             NOT NULL,
			due_date        DATE             NULL,
			movement_date   DATE             NOT NULL,
			amount          DECIMAL(18, 2)   NOT NULL,
			entry_amount    DECIMAL(18, 2)   NULL
		);";

    /// <summary>
    /// Creates the bridge from a POS line or other source row to its sales order, keyed by
    /// (source_type, source_id) so each source maps to one order. The batch also indexes
    /// fact_sales_order_lines and fact_invoice_lines on id alone. Their primary keys start with the
    /// header id and cannot serve a lookup by line id. Both tables must exist before this batch
    /// runs.
    /// </summary>
    private const string CreateBridgePosItemSalesOrder = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'bridge_pos_item_sales_order')
		CREATE TABLE bridge_pos_item_sales_order (
			source_type     NVARCHAR(30)     NOT NULL,
			source_id       INT              NOT NULL,
			sales_order_id  INT              NOT NULL,
			CONSTRAINT PK_bridge_pos_item_sales_order PRIMARY KEY (source_type, source_id)
		);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_sales_order_lines_id')
			CREATE INDEX IX_fact_sales_order_lines_id ON fact_sales_order_lines (id) INCLUDE (sales_order_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoice_lines_id')
			CREATE INDEX IX_fact_invoice_lines_id ON fact_invoice_lines (id) INCLUDE (sales_order_item_id);";

    /// <summary>
    /// Adds the nullable appendix_no to older fact_open_items tables. It must run before
    /// MigrateAddOpenItemsAppendixKey, because the persisted key is computed from this column.
    /// </summary>
    private const string MigrateAddOpenItemsAppendix = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'appendix_no')
			ALTER TABLE fact_open_items ADD appendix_no INT NULL;";

    /// <summary>
    /// Adds the persisted key_accounting_appendix computed from metadata_record_id and appendix_no,
    /// so both columns must already exist. A NULL appendix_no makes the whole key NULL, so such
    /// items match no appendix row.
    /// </summary>
    private const string MigrateAddOpenItemsAppendixKey = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'key_accounting_appendix')
			ALTER TABLE fact_open_items ADD key_accounting_appendix AS CAST(COALESCE(metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(appendix_no AS NVARCHAR(20)) PERSISTED;";

    /// <summary>
    /// Many-to-many map between stock appendix keys and accounting appendix keys, both in the
    /// 'metadata_appendix' text form. The key covers the pair, so one stock appendix may link to
    /// several accounting appendices. The separate index serves lookups starting from the
    /// accounting side.
    /// </summary>
    private const string CreateBridgeAppendixLink = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'bridge_appendix_link')
		CREATE TABLE bridge_appendix_link (
			key_stock_appendix      NVARCHAR(41)  NOT NULL,
			key_accounting_appendix NVARCHAR(41)  NOT NULL,
			CONSTRAINT PK_bridge_appendix_link PRIMARY KEY (key_stock_appendix, key_accounting_appendix)
		);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_bridge_appendix_link_acct')
			CREATE INDEX IX_bridge_appendix_link_acct ON bridge_appendix_link (key_accounting_appendix);";

    /// <summary>
    /// One row per reconciliation group of stock and accounting appendices. The group writer leaves
    /// dw_meta_id and metadata_record_name empty on a first sync; PopulateDwMetaSql back-fills them
    /// and then fills stock_value_total and booked_value_total as of group_date. The date index
    /// serves the cut-off comparisons. The appendix number lists are text of up to 200 characters.
    /// </summary>
    private const string CreateDimAppendixGroup = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_appendix_group')
		CREATE TABLE dim_appendix_group (
			group_key                   NVARCHAR(43)    NOT NULL,
			stock_appendix_numbers      NVARCHAR(200)   NULL,
			accounting_appendix_numbers NVARCHAR(200)   NULL,
			stock_appendix_count        INT             NOT NULL DEFAULT 0,
			accounting_appendix_count   INT             NOT NULL DEFAULT 0,
			stock_amount                DECIMAL(28, 4)  NULL,
			accounting_amount           DECIMAL(28, 4)  NULL,
			difference                  DECIMAL(28, 4)  NULL,
			group_date                  DATE            NULL,
			stock_metadata_record_id    INT             NULL,
			accounting_metadata_record_id INT           NULL,
			dw_meta_id                  INT             NULL,
			metadata_record_name        NVARCHAR(511)   NULL,
			status                      NVARCHAR(40)    NULL,
			difference_hint             NVARCHAR(300)   NULL,
			comment                     NVARCHAR(400)   NULL,
			comment_detail              NVARCHAR(900)   NULL,
			stock_value_total           DECIMAL(28, 4)  NULL,
			booked_value_total          DECIMAL(28, 4)  NULL,
			CONSTRAINT PK_dim_appendix_group PRIMARY KEY (group_key)
		);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_appendix_group_date')
			CREATE INDEX IX_dim_appendix_group_date ON dim_appendix_group (group_date);";

    /// <summary>
    /// Per-unit overrides of the category account settings, keyed by (category_id, ou_id), with the
    /// same column names as dim_product_categories. All account columns are nullable, so a row can
    /// override only some accounts.
    /// </summary>
    private const string CreateDimProductCategoryOu = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_product_category_ou')
		CREATE TABLE dim_product_category_ou (
			category_id                INT      NOT NULL,
			ou_id                      INT      NOT NULL,
			addition_stock_account     INT      NULL,
			subtraction_stock_account  INT      NULL,
			cost_of_sales_account      INT      NULL,
			is_auto_book_stock_allowed BIT      NULL,
			sales_account              INT      NULL,
			discount_account           INT      NULL,
			used_sales_account         INT      NULL,
			CONSTRAINT PK_dim_product_category_ou PRIMARY KEY (category_id, ou_id)
		);";

    /// <summary>
    /// Adds difference_hint, a nullable text of up to 300 characters, to older group tables. Rows
    /// keep NULL until the group writer runs again.
    /// </summary>
    private const string MigrateAddAppendixGroupHint = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'difference_hint')
			ALTER TABLE dim_appendix_group ADD difference_hint NVARCHAR(300) NULL;";

    /// <summary>
    /// Adds the two cumulative value columns to older group tables, each behind its own guard.
    /// PopulateDwMetaSql writes both columns, so this migration has to run before that batch on an
    /// older database.
    /// </summary>
    private const string MigrateAddAppendixGroupValueTotals = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'stock_value_total')
			ALTER TABLE dim_appendix_group ADD stock_value_total DECIMAL(28, 4) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'booked_value_total')
			ALTER TABLE dim_appendix_group ADD booked_value_total DECIMAL(28, 4) NULL;";

    /// <summary>
    /// Checks that fact_stock_fifo exists before looking for the column. On a database where the
    /// table has not been created yet this does nothing, and the create then brings divergence_date
    /// itself.
    /// </summary>
    private const string MigrateAddStockFifoDivergenceDate = @"
		IF OBJECT_ID('fact_stock_fifo') IS NOT NULL
		AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_fifo') AND name = 'divergence_date')
			ALTER TABLE fact_stock_fifo ADD divergence_date DATE NULL;";

    /// <summary>
    /// Adds the four metadata columns to older group tables, each behind its own guard. A partly
    /// migrated table gets only what it lacks. PopulateDwMetaSql reads the stock and accounting ids
    /// and writes dw_meta_id and metadata_record_name, so these columns have to exist before it
    /// runs.
    /// </summary>
    private const string MigrateAddAppendixGroupMeta = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'stock_metadata_record_id')
			ALTER TABLE dim_appendix_group ADD stock_metadata_record_id INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'accounting_metadata_record_id')
			ALTER TABLE dim_appendix_group ADD accounting_metadata_record_id INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'dw_meta_id')
			ALTER TABLE dim_appendix_group ADD dw_meta_id INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'metadata_record_name')
			ALTER TABLE dim_appendix_group ADD metadata_record_name NVARCHAR(511) NULL;";

    /// <summary>
    /// Adds the nullable status text, up to 40 characters, to older group tables.
    /// </summary>
    private const string MigrateAddAppendixGroupStatus = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_group') AND name = 'status')
			ALTER TABLE dim_appendix_group ADD status NVARCHAR(40) NULL;";

    /// <summary>
    /// Lists which appendix keys belong to which group, with side separating stock from accounting
    /// members. The key (side, appendix_key) lets an appendix belong to at most one group per side.
    /// The group_key index serves listing a group's members.
    /// </summary>
    private const string CreateBridgeAppendixGroupMembers = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'bridge_appendix_group_members')
		CREATE TABLE bridge_appendix_group_members (
			group_key     NVARCHAR(43)  NOT NULL,
			side          CHAR(1)       NOT NULL,
			appendix_key  NVARCHAR(41)  NOT NULL,
			CONSTRAINT PK_bridge_appendix_group_members PRIMARY KEY (side, appendix_key)
		);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_bridge_appendix_group_members_grp')
			CREATE INDEX IX_bridge_appendix_group_members_grp ON bridge_appendix_group_members (group_key);";

    /// <summary>
    /// When description is absent, clears the ledger's sync_state row and truncates the table
    /// before adding the column, so the next sync reloads every line with text. The DELETE needs
    /// sync_state to exist, so CreateSyncState must run first. invoice_identifier has its own guard
    /// and is added without a reload, so a table that already has description only gets this second
    /// column.
    /// </summary>
    private const string MigrateAddFinancialEntryText = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_financial_entries') AND name = 'description')
		BEGIN
			-- The order is chosen so ANY interruption degrades to 'full reload without the new
			-- columns, retried next run' — never to an empty or half dataset:
			--   1. sync_state first: if it fails, nothing is changed and the guard retries.
			--   2. then TRUNCATE: if it fails, sync_state is gone -> the next sync reloads everything (insert-only,
			--      so the existing rows survive) -> the numbers are correct, just without text yet.
			--   3. finally ALTER: if it fails, the table is empty AND sync_state is gone -> full reload.
			DELETE FROM sync_state WHERE entity_name = 'fact_financial_entries';
			TRUNCATE TABLE fact_financial_entries;
			ALTER TABLE fact_financial_entries ADD description NVARCHAR(2500) NULL;
		END
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_financial_entries') AND name = 'invoice_identifier')
			ALTER TABLE fact_financial_entries ADD invoice_identifier NVARCHAR(100) NULL;";

    /// <summary>
    /// Adds six detail columns to older open item tables, each behind its own guard, so an
    /// interrupted earlier run is completed column by column. All are nullable and stay NULL until
    /// the next sync writes them.
    /// </summary>
    private const string MigrateAddOpenItemsDetailColumns = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'booked_at')
			ALTER TABLE fact_open_items ADD booked_at DATE NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'description')
			ALTER TABLE fact_open_items ADD description NVARCHAR(2500) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'invoice_identifier')
			ALTER TABLE fact_open_items ADD invoice_identifier NVARCHAR(100) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'account_name')
			ALTER TABLE fact_open_items ADD account_name NVARCHAR(255) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'invoice_id')
			ALTER TABLE fact_open_items ADD invoice_id INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'purchase_invoice_id')
			ALTER TABLE fact_open_items ADD purchase_invoice_id INT NULL;";

    /// <summary>
    /// Stock movements keyed by id. sales_amount_ex_vat is persisted: 125 at vat_rate 25 gives 100,
    /// and a NULL or zero rate leaves the amount unchanged. PopulateDwMetaSql values a row with a
    /// negative id by cost_amount and any other row as count times cost_price. key_stock_appendix
    /// uses the same 'metadata_appendix' text form, with 0 for a missing metadata id. count is a
    /// reserved word, so queries bracket it as [count].
    /// </summary>
    private const string CreateFactStockEntries = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_stock_entries')
		CREATE TABLE fact_stock_entries (
			id                   INT              NOT NULL,
			stock_date           DATE             NOT NULL,
			financial_date       DATE             NULL,
			ou_id                INT              NOT NULL,
			product_id           INT              NOT NULL,
			variant_id           INT              NULL,
			instance_id          INT              NULL,
			kind                 TINYINT          NOT NULL,
			count                DECIMAL(28, 6)   NOT NULL,
			reserved_count       DECIMAL(28, 6)   NOT NULL,
			cost_price           DECIMAL(28, 6)   NOT NULL,
			sales_price          DECIMAL(28, 4)   NOT NULL,
			cost_amount          DECIMAL(28, 4)   NOT NULL,
			sales_amount         DECIMAL(28, 4)   NOT NULL,
			sales_amount_ex_vat  AS CAST(sales_amount / CASE WHEN vat_rate > 0 THEN (1 + vat_rate / 100.0) ELSE 1.0 END AS DECIMAL(28, 4)) PERSISTED,
			customer_actor_id    INT              NULL,
			supplier_actor_id    INT              NULL,
			source_ou_id         INT              NULL,
			source_type          NVARCHAR(50)     NULL,
			source_id            INT              NULL,
			discount_per_unit    DECIMAL(28, 8)   NOT NULL DEFAULT 0,
			discount_amount      DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			vat_rate             DECIMAL(28, 6)   NULL,
			stock_location_id    INT              NULL,
			operator_id          INT              NULL,
			original_operator_id INT              NULL,
			is_instance_purchase BIT              NOT NULL DEFAULT 0,
			key_product_ou       AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			created_at           DATETIMEOFFSET   NOT NULL,
			updated_at           DATETIMEOFFSET   NOT NULL,
			metadata_record_id   INT              NULL,
			metadata_record_name NVARCHAR(255)    NULL,
			stock_appendix_no    INT              NULL,
			settled_entry_id     INT              NULL,
			effective_date       DATE             NULL,
			include_in_revenue_override BIT       NULL,
			include_in_db_override      BIT       NULL,
			is_draft_purchase    BIT              NULL,
			key_stock_appendix   AS CAST(COALESCE(metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(stock_appendix_no AS NVARCHAR(20)) PERSISTED,
			CONSTRAINT PK_fact_stock_entries PRIMARY KEY (id)
		);";

    /// <summary>
    /// Cost price changes on stock entries. cost_price_delta is persisted as after minus before, so
    /// a change from 10 to 12 stores 2 and a drop stores a negative value. The inline index on
    /// stock_entry_id serves joins back to the entry. The location and appendix columns are
    /// nullable copies taken from that entry.
    /// </summary>
    private const string CreateFactCostPriceAdjustments = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_cost_price_adjustments')
		CREATE TABLE fact_cost_price_adjustments (
			id                    INT              NOT NULL,
			stock_entry_id        INT              NOT NULL,
			source_entry_id       INT              NULL,
			cost_price_before     DECIMAL(28, 6)   NOT NULL,
			cost_price_after      DECIMAL(28, 6)   NOT NULL,
			cost_price_delta      AS (cost_price_after - cost_price_before) PERSISTED,
			created_at            DATETIMEOFFSET   NOT NULL,
			is_accounting_handled BIT              NOT NULL DEFAULT 0,
			ou_id                 INT              NULL,
			product_id            INT              NULL,
			variant_id            INT              NULL,
			instance_id           INT              NULL,
			metadata_record_id    INT              NULL,
			stock_appendix_no     INT              NULL,
			stock_date            DATE             NULL,
			is_stock_draft_booked BIT              NULL,
			INDEX IX_fact_cost_price_adjustments_stock_entry NONCLUSTERED (stock_entry_id),
			CONSTRAINT PK_fact_cost_price_adjustments PRIMARY KEY (id)
		);";

    /// <summary>
    /// FIFO layers still on hand, one row per receipt date with remaining quantity and value. There
    /// is no key. The insights and the supplier products treat rows with an effective_date before
    /// the cut-off as old or dead stock. The guard uses OBJECT_ID, so any existing object by that
    /// name, not only a table, stops the create.
    /// </summary>
    private const string CreateFactStockAging = @"
		IF OBJECT_ID('fact_stock_aging') IS NULL
		CREATE TABLE fact_stock_aging (
			ou_id            INT              NOT NULL,
			product_id       INT              NOT NULL,
			variant_id       INT              NULL,
			instance_id      INT              NULL,
			effective_date   DATE             NOT NULL,
			remaining_qty    DECIMAL(18, 4)   NULL,
			remaining_value  DECIMAL(18, 2)   NULL
		);";

    /// <summary>
    /// FIFO comparison per unit, location, product, variant and instance: stock_value, fifo_value
    /// and booked_value with their diff and a status. key_stock_fifo replaces NULL parts with 0, so
    /// unit 7, no location, product 42 and no variant or instance give '7_0_42_0_0'. There is no
    /// primary key, so the text key is not enforced as unique.
    /// </summary>
    private const string CreateFactStockFifo = @"
		IF OBJECT_ID('fact_stock_fifo') IS NULL
		CREATE TABLE fact_stock_fifo (
			ou_id             INT              NOT NULL,
			stock_location_id INT              NULL,
			product_id        INT              NOT NULL,
			variant_id        INT              NULL,
			instance_id       INT              NULL,
			stock_value       DECIMAL(28, 4)   NOT NULL,
			fifo_value        DECIMAL(28, 4)   NOT NULL,
			booked_value      DECIMAL(28, 4)   NOT NULL,
			stock_count       DECIMAL(28, 6)   NOT NULL,
			diff              DECIMAL(28, 4)   NOT NULL,
			status            NVARCHAR(50)     NOT NULL,
			divergence_date   DATE             NULL,
			key_stock_fifo    AS CAST(ou_id AS NVARCHAR(20)) + '_' + CAST(ISNULL(stock_location_id, 0) AS NVARCHAR(20)) + '_' + CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ISNULL(variant_id, 0) AS NVARCHAR(20)) + '_' + CAST(ISNULL(instance_id, 0) AS NVARCHAR(20)) PERSISTED
		);";

    /// <summary>
    /// Per-entry FIFO trace with the running stock and FIFO value after each entry and the layer
    /// each entry leaves. is_negative_stock defaults to 0. It carries the same key_stock_fifo text
    /// as fact_stock_fifo, and the inline index serves that join.
    /// </summary>
    private const string CreateFactStockFifoEntries = @"
		IF OBJECT_ID('fact_stock_fifo_entries') IS NULL
		CREATE TABLE fact_stock_fifo_entries (
			entry_id          INT              NOT NULL,
			ou_id             INT              NOT NULL,
			stock_location_id INT              NULL,
			product_id        INT              NOT NULL,
			variant_id        INT              NULL,
			instance_id       INT              NULL,
			stock_date        DATE             NULL,
			stock_appendix_no INT              NULL,
			metadata_record_id INT             NULL,
			kind              TINYINT          NOT NULL,
			count             DECIMAL(28, 6)   NOT NULL,
			cost_price        DECIMAL(28, 6)   NOT NULL,
			row_value         DECIMAL(28, 4)   NOT NULL,
			running_stock     DECIMAL(28, 6)   NULL,
			running_fifo      DECIMAL(28, 6)   NULL,
			fifo_layer_qty    DECIMAL(28, 6)   NOT NULL DEFAULT 0,
			fifo_layer_value  DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			is_negative_stock BIT              NOT NULL DEFAULT 0,
			key_stock_fifo    AS CAST(ou_id AS NVARCHAR(20)) + '_' + CAST(ISNULL(stock_location_id, 0) AS NVARCHAR(20)) + '_' + CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ISNULL(variant_id, 0) AS NVARCHAR(20)) + '_' + CAST(ISNULL(instance_id, 0) AS NVARCHAR(20)) PERSISTED,
			INDEX IX_fact_stock_fifo_entries_key NONCLUSTERED (key_stock_fifo)
		);";

    /// <summary>
    /// Daily snapshots of booked and FIFO value per stock key. diff_delta is required, and status
    /// may be NULL. The same key_stock_fifo text as the other FIFO tables, with its index, joins
    /// the snapshots back to them.
    /// </summary>
    private const string CreateFactStockFifoDaily = @"
		IF OBJECT_ID('fact_stock_fifo_daily') IS NULL
		CREATE TABLE fact_stock_fifo_daily (
			ou_id             INT              NOT NULL,
			stock_location_id INT              NULL,
			product_id        INT              NOT NULL,
			variant_id        INT              NULL,
			instance_id       INT              NULL,
			snapshot_date     DATE             NOT NULL,
			booked_value      DECIMAL(28, 4)   NOT NULL,
			fifo_value        DECIMAL(28, 4)   NOT NULL,
			diff              DECIMAL(28, 4)   NOT NULL,
			diff_delta        DECIMAL(28, 4)   NOT NULL,
			status            NVARCHAR(50)     NULL,
			key_stock_fifo    AS CAST(ou_id AS NVARCHAR(20)) + '_' + CAST(ISNULL(stock_location_id, 0) AS NVARCHAR(20)) + '_' + CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ISNULL(variant_id, 0) AS NVARCHAR(20)) + '_' + CAST(ISNULL(instance_id, 0) AS NVARCHAR(20)) PERSISTED,
			INDEX IX_fact_stock_fifo_daily_key NONCLUSTERED (key_stock_fifo)
		);";

    /// <summary>
    /// Adds status to an existing daily table and skips a database that has none yet. For such a
    /// database the create brings the column itself, so the two are safe in either order.
    /// </summary>
    private const string MigrateAddStockFifoDailyStatus = @"
		IF OBJECT_ID('fact_stock_fifo_daily') IS NOT NULL
		AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_fifo_daily') AND name = 'status')
			ALTER TABLE fact_stock_fifo_daily ADD status NVARCHAR(50) NULL;";

    /// <summary>
    /// Sales order headers keyed by id. state is free text, and
    /// RecomputeTaskWorklogInvoicedAmountsSql treats 'Converted' as sold in full through the till.
    /// Amounts appear incl. and ex. VAT, billable and total. created_date is a required DATE
    /// alongside the created_at timestamp, so date filters can avoid converting timestamps.
    /// </summary>
    private const string CreateFactSalesOrders = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_sales_orders')
		CREATE TABLE fact_sales_orders (
			id                           INT              NOT NULL,
			identifier                   NVARCHAR(50)     NULL,
			ou_id                        INT              NOT NULL,
			customer_actor_id            INT              NULL,
			sales_order_type_id          INT              NULL,
			state                        NVARCHAR(30)     NOT NULL,
			dispatch_state               INT              NULL,
			invoice_state                INT              NULL,
			total_amount                 DECIMAL(18, 2)   NOT NULL,
			total_amount_ex_vat          DECIMAL(18, 2)   NULL,
			total_billable_amount        DECIMAL(18, 2)   NULL,
			total_billable_amount_ex_vat DECIMAL(18, 2)   NULL,
			promised_date                DATE             NULL,
			delivered_at                 DATE             NULL,
			invoice_date                 DATE             NULL,
			requisition_number           NVARCHAR(255)    NULL,
			created_at                   DATETIMEOFFSET   NOT NULL,
			updated_at                   DATETIMEOFFSET   NOT NULL,
			created_date                 DATE             NOT NULL,
			CONSTRAINT PK_fact_sales_orders PRIMARY KEY (id)
		);";

    /// <summary>
    /// Worklogs keyed by id, each carrying its task, order and hour product. The four amount
    /// columns default to 0 and are written by RecomputeTaskWorklogInvoicedAmountsSql. A worklog
    /// holding 6 of 10 logged hours on an order line billed as 8 hours gets 4.8 invoiced hours.
    /// stage and stage_name are persisted from invoiced_hours and is_booked. Any invoiced hours
    /// give stage 3, otherwise is_booked gives 2, otherwise 1. They can change after each
    /// recompute.
    /// </summary>
    private const string CreateFactTaskWorklogs = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_task_worklogs')
		CREATE TABLE fact_task_worklogs (
			id                   INT              NOT NULL,
			task_id              INT              NULL,
			employee_id          INT              NULL,
			worklog_date         DATE             NULL,
			time_spent_minutes   INT              NULL,
			time_spent_hours     DECIMAL(18, 4)   NULL,
			invoiced_hours          DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			invoiced_amount_ex_vat  DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			order_hours             DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			order_amount_ex_vat     DECIMAL(28, 4)   NOT NULL DEFAULT 0,
			booked_minutes       INT              NULL,
			is_booked            BIT              NULL,
			start_time_minutes   INT              NULL,
			end_time_minutes     INT              NULL,
			is_approved          BIT              NOT NULL DEFAULT 0,
			approved_at          DATETIMEOFFSET   NULL,
			approved_up_to       DATE             NULL,
			stage                AS (CASE WHEN invoiced_hours > 0 THEN 3 WHEN is_booked = 1 THEN 2 ELSE 1 END) PERSISTED,
			stage_name           AS (CASE WHEN invoiced_hours > 0 THEN N'Faktureret' WHEN is_booked = 1 THEN N'Overført til salgsordre' ELSE N'Registreret' END) PERSISTED,
			ou_id                INT              NULL,
			task_title           NVARCHAR(400)    NULL,
			task_state_id        INT              NULL,
			task_state           NVARCHAR(100)    NULL,
			task_type_id         INT              NULL,
			task_type            NVARCHAR(200)    NULL,
			hour_product_id      INT              NULL,
			hour_product_name        NVARCHAR(400)  NULL,
			hour_product_category_id INT            NULL,
			hour_product_category    NVARCHAR(400)  NULL,
			address_line         NVARCHAR(400)    NULL,
			postal_code          NVARCHAR(50)     NULL,
			postal_district      NVARCHAR(200)    NULL,
			sales_order_id       INT              NULL,
			order_identifier     NVARCHAR(50)     NULL,
			order_subject        NVARCHAR(400)    NULL,
			sales_order_type_id  INT              NULL,
			customer_actor_id    INT              NULL,
			description          NVARCHAR(MAX)    NULL,
			created_at           DATETIMEOFFSET   NULL,
			updated_at           DATETIMEOFFSET   NULL,
			order_date           DATE             NULL,
			invoice_date         DATE             NULL,
			CONSTRAINT PK_fact_task_worklogs PRIMARY KEY (id)
		);";

    /// <summary>
    /// Task headers keyed by id, with type, state, priority and assignee names stored next to their
    /// ids. state_kind is a small code. assignee_count is required, and assignee_employee_id holds
    /// a single employee. The related_entity columns point at any linked record by type name and
    /// id. The order, customer and address columns mirror the ones on worklogs.
    /// </summary>
    private const string CreateFactTasks = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_tasks')
		CREATE TABLE fact_tasks (
			id                          INT              NOT NULL,
			ou_id                       INT              NOT NULL,
			task_type_id                INT              NULL,
			task_type                   NVARCHAR(200)    NULL,
			task_state_id               INT              NULL,
			task_state                  NVARCHAR(200)    NULL,
			task_state_system_name      NVARCHAR(100)    NULL,
			state_kind                  TINYINT          NULL,
			task_priority_id            INT              NULL,
			task_priority               NVARCHAR(100)    NULL,
			title                       NVARCHAR(400)    NULL,
			headline                    NVARCHAR(400)    NULL,
			reference                   NVARCHAR(255)    NULL,
			start_date                  DATE             NULL,
			end_date                    DATE             NULL,
			due_date                    DATE             NULL,
			is_all_day                  BIT              NULL,
			is_floating                 BIT              NOT NULL,
			is_blocked                  BIT              NOT NULL,
			in_progress_at              DATETIMEOFFSET   NULL,
			completed_at                DATETIMEOFFSET   NULL,
			completed_date              DATE             NULL,
			assignee_employee_id        INT              NULL,
			assignee_count              INT              NOT NULL,
			created_by                  INT              NULL,
			created_at                  DATETIMEOFFSET   NOT NULL,
			created_date                DATE             NOT NULL,
			related_entity_type         NVARCHAR(255)    NULL,
			related_entity_id           INT              NULL,
			related_entity_identifier   NVARCHAR(255)    NULL,
			sales_order_id              INT              NULL,
			order_identifier            NVARCHAR(50)     NULL,
			sales_order_type_id         INT              NULL,
			customer_actor_id           INT              NULL,
			address_line                NVARCHAR(400)    NULL,
			postal_code                 NVARCHAR(50)     NULL,
			postal_district             NVARCHAR(200)    NULL,
			CONSTRAINT PK_fact_tasks PRIMARY KEY (id)
		);";

    /// <summary>
    /// Adds order_date and invoice_date to older worklog tables, each behind its own guard. Both
    /// stay NULL until the next sync fills them.
    /// </summary>
    private const string MigrateAddWorklogOrderInvoiceDates = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'order_date')
			ALTER TABLE fact_task_worklogs ADD order_date DATE NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'invoice_date')
			ALTER TABLE fact_task_worklogs ADD invoice_date DATE NULL;";

    /// <summary>
    /// Working-time norms, one row per employee. default_minutes_per_day and the standard start and
    /// end are whole minutes. worklog_product_id and overtime_product_id name the hour products
    /// used for normal and overtime work. All settings are nullable, so an employee may have a row
    /// with only some values.
    /// </summary>
    private const string CreateDimEmployeeNorm = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_employee_norm')
		CREATE TABLE dim_employee_norm (
			employee_id              INT   NOT NULL,
			default_minutes_per_day  INT   NULL,
			remind_unapproved        BIT   NULL,
			standard_start_minutes   INT   NULL,
			standard_end_minutes     INT   NULL,
			worklog_product_id       INT   NULL,
			overtime_product_id      INT   NULL,
			CONSTRAINT PK_dim_employee_norm PRIMARY KEY (employee_id)
		);";

    /// <summary>
    /// Sales order lines keyed by (sales_order_id, id). A lookup by line id alone uses the extra
    /// index created with bridge_pos_item_sales_order. amount includes VAT and vat_rate is a
    /// percentage. RecomputeTaskWorklogInvoicedAmountsSql converts 1,250 at rate 25 into 1,000 ex
    /// VAT, and treats a NULL rate as 0.
    /// </summary>
    private const string CreateFactSalesOrderLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_sales_order_lines')
		CREATE TABLE fact_sales_order_lines (
			sales_order_id   INT              NOT NULL,
			id               INT              NOT NULL,
			product_id       INT              NULL,
			variant_id       INT              NULL,
			display_name     NVARCHAR(255)    NULL,
			quantity         DECIMAL(18, 3)   NOT NULL,
			unit_price       DECIMAL(18, 2)   NULL,
			discount_amount  DECIMAL(18, 2)   NULL,
			amount           DECIMAL(18, 2)   NULL,
			vat_rate         DECIMAL(18, 4)   NULL,
			action_code_id   INT              NULL,
			CONSTRAINT PK_fact_sales_order_lines PRIMARY KEY (sales_order_id, id)
		);";

    /// <summary>
    /// Quote headers. accepted_sales_order_id links a quote to the order it became, and
    /// CreateIndexes indexes it for that join. operator_user_id is nullable and reaches older
    /// tables through MigrateAddQuoteOperator.
    /// </summary>
    private const string CreateFactQuotes = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_quotes')
		CREATE TABLE fact_quotes (
			id                        INT              NOT NULL,
			identifier                NVARCHAR(50)     NULL,
			ou_id                     INT              NOT NULL,
			customer_actor_id         INT              NULL,
			sales_order_type_id       INT              NULL,
			operator_user_id          INT              NULL,
			state                     NVARCHAR(30)     NOT NULL,
			total_amount              DECIMAL(18, 2)   NOT NULL,
			accepted_sales_order_id   INT              NULL,
			created_at                DATETIMEOFFSET   NOT NULL,
			updated_at                DATETIMEOFFSET   NOT NULL,
			created_date              DATE             NOT NULL,
			CONSTRAINT PK_fact_quotes PRIMARY KEY (id)
		);";

    /// <summary>
    /// Quote lines keyed by (quote_id, id). suggested_net_price sits next to the actual unit_price
    /// and discount. All money columns are nullable except quantity.
    /// </summary>
    private const string CreateFactQuoteLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_quote_lines')
		CREATE TABLE fact_quote_lines (
			quote_id             INT              NOT NULL,
			id                   INT              NOT NULL,
			product_id           INT              NULL,
			variant_id           INT              NULL,
			display_name         NVARCHAR(255)    NULL,
			quantity             DECIMAL(18, 3)   NOT NULL,
			unit_price           DECIMAL(18, 2)   NULL,
			discount_amount      DECIMAL(18, 2)   NULL,
			amount               DECIMAL(18, 2)   NULL,
			suggested_net_price  DECIMAL(18, 2)   NULL,
			CONSTRAINT PK_fact_quote_lines PRIMARY KEY (quote_id, id)
		);";

    /// <summary>
    /// Invoice headers keyed by id, carrying the unit that RecomputeSupplierProductsSql uses for
    /// invoice lines, which have no unit of their own. remaining_amount is required.
    /// accounting_appendix_no and stock_appendix_id link the invoice to its postings.
    /// </summary>
    private const string CreateFactInvoices = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_invoices')
		CREATE TABLE fact_invoices (
			id                           INT              NOT NULL,
			identifier                   NVARCHAR(50)     NULL,
			ou_id                        INT              NOT NULL,
			customer_actor_id            INT              NULL,
			state                        NVARCHAR(30)     NOT NULL,
			invoice_date                 DATE             NULL,
			due_date                     DATE             NULL,
			booked_at                    DATE             NULL,
			total_amount                 DECIMAL(18, 2)   NOT NULL,
			remaining_amount             DECIMAL(18, 2)   NOT NULL,
			accounting_appendix_no       INT              NULL,
			stock_appendix_id            INT              NULL,
			created_at                   DATETIMEOFFSET   NOT NULL,
			updated_at                   DATETIMEOFFSET   NOT NULL,
			total_amount_ex_vat          DECIMAL(18, 2)   NULL,
			total_billable_amount        DECIMAL(18, 2)   NULL,
			total_billable_amount_ex_vat DECIMAL(18, 2)   NULL,
			CONSTRAINT PK_fact_invoices PRIMARY KEY (id)
		);";

    /// <summary>
    /// Invoice lines keyed by (invoice_id, id). sales_order_item_id points at the order line's id
    /// and links billed hours back to the order. A line with negative amount_ex_vat is counted as a
    /// credit note line by RecomputeSupplierProductsSql. vat_amount is stored separately from both
    /// amounts.
    /// </summary>
    private const string CreateFactInvoiceLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_invoice_lines')
		CREATE TABLE fact_invoice_lines (
			invoice_id           INT              NOT NULL,
			id                   INT              NOT NULL,
			product_id           INT              NULL,
			variant_id           INT              NULL,
			display_name         NVARCHAR(255)    NULL,
			quantity             DECIMAL(18, 3)   NOT NULL,
			unit_price           DECIMAL(18, 2)   NULL,
			discount_amount      DECIMAL(18, 2)   NULL,
			amount               DECIMAL(18, 2)   NULL,
			amount_ex_vat        DECIMAL(18, 2)   NULL,
			vat_amount           DECIMAL(18, 2)   NULL,
			action_code_id       INT              NULL,
			sales_order_item_id  INT              NULL,
			CONSTRAINT PK_fact_invoice_lines PRIMARY KEY (invoice_id, id)
		);";

    /// <summary>
    /// Purchase order headers with delivery_state and invoice_state as integer codes and the
    /// ordered_date. supplier_actor_id may be NULL.
    /// </summary>
    private const string CreateFactPurchaseOrders = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_purchase_orders')
		CREATE TABLE fact_purchase_orders (
			id                  INT              NOT NULL,
			identifier          NVARCHAR(50)     NULL,
			ou_id               INT              NOT NULL,
			supplier_actor_id   INT              NULL,
			state               NVARCHAR(30)     NOT NULL,
			delivery_state      INT              NULL,
			invoice_state       INT              NULL,
			total_amount        DECIMAL(18, 2)   NOT NULL,
			ordered_date        DATE             NULL,
			created_at          DATETIMEOFFSET   NOT NULL,
			updated_at          DATETIMEOFFSET   NOT NULL,
			CONSTRAINT PK_fact_purchase_orders PRIMARY KEY (id)
		);";

    /// <summary>
    /// Purchase order lines keyed by (purchase_order_id, id). expected_delivery_date is the date
    /// the on-time rate in RecomputeSupplierScorecardSql compares against, and lines without it are
    /// left out of that rate.
    /// </summary>
    private const string CreateFactPurchaseOrderLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_purchase_order_lines')
		CREATE TABLE fact_purchase_order_lines (
			purchase_order_id      INT              NOT NULL,
			id                     INT              NOT NULL,
			product_id             INT              NULL,
			variant_id             INT              NULL,
			display_name           NVARCHAR(255)    NULL,
			quantity               DECIMAL(18, 3)   NOT NULL,
			price                  DECIMAL(18, 2)   NULL,
			amount                 DECIMAL(18, 2)   NULL,
			expected_delivery_date DATE             NULL,
			CONSTRAINT PK_fact_purchase_order_lines PRIMARY KEY (purchase_order_id, id)
		);";

    /// <summary>
    /// Delivery headers. RecomputeSupplierScorecardSql takes the unit, supplier and delivery_date
    /// for on-time counting from here. stock_appendix_id ties the delivery to its stock posting.
    /// </summary>
    private const string CreateFactPurchaseDeliveries = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_purchase_deliveries')
		CREATE TABLE fact_purchase_deliveries (
			id                  INT              NOT NULL,
			identifier          NVARCHAR(50)     NULL,
			ou_id               INT              NOT NULL,
			supplier_actor_id   INT              NULL,
			state               NVARCHAR(30)     NOT NULL,
			invoice_state       INT              NULL,
			total_amount        DECIMAL(18, 2)   NOT NULL,
			delivery_date       DATE             NULL,
			stock_appendix_id   INT              NULL,
			created_at          DATETIMEOFFSET   NOT NULL,
			updated_at          DATETIMEOFFSET   NOT NULL,
			CONSTRAINT PK_fact_purchase_deliveries PRIMARY KEY (id)
		);";

    /// <summary>
    /// Delivery lines keyed by (purchase_delivery_id, id). purchase_order_item_id is the order line
    /// id, and the scorecard's on-time join uses it. CreateIndexes covers purchase_order_id
    /// together with this column for lines that carry an order reference.
    /// </summary>
    private const string CreateFactPurchaseDeliveryLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_purchase_delivery_lines')
		CREATE TABLE fact_purchase_delivery_lines (
			purchase_delivery_id    INT              NOT NULL,
			id                      INT              NOT NULL,
			product_id              INT              NULL,
			variant_id              INT              NULL,
			display_name            NVARCHAR(255)    NULL,
			quantity                DECIMAL(18, 3)   NOT NULL,
			price                   DECIMAL(18, 2)   NULL,
			amount                  DECIMAL(18, 2)   NULL,
			purchase_order_id       INT              NULL,
			purchase_order_item_id  INT              NULL,
			CONSTRAINT PK_fact_purchase_delivery_lines PRIMARY KEY (purchase_delivery_id, id)
		);";

    /// <summary>
    /// Purchase invoice headers. invoice_date drives the scorecard's spend window, and payment_date
    /// drives DPO. The scorecard ignores an invoice without a payment date, or one paid more than
    /// 365 days after its invoice date, for DPO.
    /// </summary>
    private const string CreateFactPurchaseInvoices = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_purchase_invoices')
		CREATE TABLE fact_purchase_invoices (
			id                       INT              NOT NULL,
			identifier               NVARCHAR(255)    NULL,
			ou_id                    INT              NOT NULL,
			supplier_actor_id        INT              NULL,
			state                    NVARCHAR(30)     NOT NULL,
			total_amount             DECIMAL(18, 2)   NOT NULL,
			remaining_amount         DECIMAL(18, 2)   NOT NULL,
			invoice_date             DATE             NULL,
			payment_date             DATE             NULL,
			booked_at                DATE             NULL,
			accounting_appendix_no   INT              NULL,
			created_at               DATETIMEOFFSET   NOT NULL,
			updated_at               DATETIMEOFFSET   NOT NULL,
			CONSTRAINT PK_fact_purchase_invoices PRIMARY KEY (id)
		);";

    /// <summary>
    /// Purchase invoice lines. The four account-mapping columns are nullable and reach older tables
    /// through two migrations. contra_account_number and booked_account_number record where the
    /// line was posted, and product_kind is a small code.
    /// </summary>
    private const string CreateFactPurchaseInvoiceLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_purchase_invoice_lines')
		CREATE TABLE fact_purchase_invoice_lines (
			purchase_invoice_id     INT              NOT NULL,
			id                      INT              NOT NULL,
			product_id              INT              NULL,
			variant_id              INT              NULL,
			display_name            NVARCHAR(255)    NULL,
			quantity                DECIMAL(18, 3)   NOT NULL,
			price                   DECIMAL(18, 2)   NULL,
			amount                  DECIMAL(18, 2)   NULL,
			purchase_order_item_id  INT              NULL,
			is_financial_data_changed_manually BIT   NULL,
			contra_account_number   INT              NULL,
			booked_account_number   INT              NULL,
			product_kind            TINYINT          NULL,
			CONSTRAINT PK_fact_purchase_invoice_lines PRIMARY KEY (purchase_invoice_id, id)
		);";

    /// <summary>
    /// POS sale headers keyed by id. A sale reaches its unit only through cash_register_id. total
    /// and total_with_discount are both required. settlement_id links the sale to the till
    /// settlement that closed it, and completed_date is a plain DATE for filters.
    /// </summary>
    private const string CreateFactPosSales = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_pos_sales')
		CREATE TABLE fact_pos_sales (
			id                   INT              NOT NULL,
			identifier           NVARCHAR(50)     NULL,
			cash_register_id     INT              NOT NULL,
			customer_actor_id    INT              NULL,
			operator_id          INT              NULL,
			operator_name        NVARCHAR(255)    NULL,
			state                NVARCHAR(30)     NOT NULL,
			total                DECIMAL(18, 2)   NOT NULL,
			total_with_discount  DECIMAL(18, 2)   NOT NULL,
			financial_date       DATE             NULL,
			completed_at         DATETIMEOFFSET   NULL,
			completed_date       DATE             NULL,
			settlement_id        INT              NULL,
			created_at           DATETIMEOFFSET   NOT NULL,
			updated_at           DATETIMEOFFSET   NOT NULL,
			CONSTRAINT PK_fact_pos_sales PRIMARY KEY (id)
		);";

    /// <summary>
    /// POS sale lines keyed by (sale_id, id). price and amount are required here, unlike on order
    /// and invoice lines, where they are nullable.
    /// </summary>
    private const string CreateFactPosSaleLines = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_pos_sale_lines')
		CREATE TABLE fact_pos_sale_lines (
			sale_id          INT              NOT NULL,
			id               INT              NOT NULL,
			product_id       INT              NULL,
			display_name     NVARCHAR(255)    NULL,
			quantity         DECIMAL(18, 3)   NOT NULL,
			price            DECIMAL(18, 2)   NOT NULL,
			discount_amount  DECIMAL(18, 2)   NULL,
			amount           DECIMAL(18, 2)   NOT NULL,
			CONSTRAINT PK_fact_pos_sale_lines PRIMARY KEY (sale_id, id)
		);";

    /// <summary>
    /// Payments per POS sale keyed by (sale_id, id), so one sale can be paid with several payment
    /// options.
    /// </summary>
    private const string CreateFactPosPayments = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_pos_payments')
		CREATE TABLE fact_pos_payments (
			sale_id            INT              NOT NULL,
			id                 INT              NOT NULL,
			payment_option_id  INT              NULL,
			display_name       NVARCHAR(255)    NULL,
			amount             DECIMAL(18, 2)   NULL,
			CONSTRAINT PK_fact_pos_payments PRIMARY KEY (sale_id, id)
		);";

    /// <summary>
    /// Till settlements per register and unit. total_cash_amount, expected_cash_amount and
    /// difference_cash_amount are all stored, so the difference is kept as delivered rather than
    /// recalculated. accounting_appendix_no is indexed by CreateIndexes for joins to the ledger.
    /// </summary>
    private const string CreateFactPosSettlements = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_pos_settlements')
		CREATE TABLE fact_pos_settlements (
			id                      INT              NOT NULL,
			identifier              NVARCHAR(100)    NULL,
			cash_register_id        INT              NOT NULL,
			ou_id                   INT              NOT NULL,
			state                   NVARCHAR(50)     NOT NULL,
			settlement_date         DATE             NULL,
			operator_name           NVARCHAR(255)    NULL,
			total_cash_amount       DECIMAL(18, 2)   NOT NULL,
			expected_cash_amount    DECIMAL(18, 2)   NOT NULL,
			difference_cash_amount  DECIMAL(18, 2)   NOT NULL,
			accounting_appendix_no  INT              NULL,
			created_at              DATETIMEOFFSET   NOT NULL,
			updated_at              DATETIMEOFFSET   NOT NULL,
			CONSTRAINT PK_fact_pos_settlements PRIMARY KEY (id)
		);";

    /// <summary>
    /// Sales and movements of non-stock products, shaped like fact_stock_entries but with quantity
    /// and registration_date. Its sales_amount_ex_vat is rounded to two decimals. PopulateDwMetaSql
    /// reads its metadata ids together with the stock entries as the stock side of a unit.
    /// </summary>
    private const string CreateFactNonStockEntries = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_non_stock_entries')
		CREATE TABLE fact_non_stock_entries (
			id                   INT              NOT NULL,
			registration_date    DATE             NOT NULL,
			financial_date       DATE             NULL,
			ou_id                INT              NOT NULL,
			product_id           INT              NOT NULL,
			variant_id           INT              NULL,
			instance_id          INT              NULL,
			kind                 TINYINT          NOT NULL,
			quantity             DECIMAL(18, 3)   NOT NULL,
			cost_price           DECIMAL(18, 3)   NOT NULL,
			sales_price          DECIMAL(18, 2)   NOT NULL,
			discount_per_unit    DECIMAL(18, 2)   NOT NULL,
			discount_amount      DECIMAL(18, 2)   NOT NULL DEFAULT 0,
			sales_amount         DECIMAL(18, 2)   NOT NULL,
			sales_amount_ex_vat  AS CAST(sales_amount / CASE WHEN vat_rate > 0 THEN (1 + vat_rate / 100.0) ELSE 1.0 END AS DECIMAL(18, 2)) PERSISTED,
			vat_rate             DECIMAL(18, 4)   NULL,
			customer_actor_id    INT              NULL,
			supplier_actor_id    INT              NULL,
			source_ou_id         INT              NULL,
			source_type          NVARCHAR(50)     NULL,
			source_id            INT              NULL,
			operator_id          INT              NULL,
			original_operator_id INT              NULL,
			key_product_ou       AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED,
			created_at           DATETIMEOFFSET   NOT NULL,
			updated_at           DATETIMEOFFSET   NOT NULL,
			metadata_record_id   INT              NULL,
			metadata_record_name NVARCHAR(255)    NULL,
			effective_date       DATE             NULL,
			include_in_revenue_override BIT       NULL,
			include_in_db_override      BIT       NULL,
			CONSTRAINT PK_fact_non_stock_entries PRIMARY KEY (id)
		);";

    /// <summary>
    /// Budget amounts per metadata record, unit, account number and period part. metadata_record_id
    /// is required, and PopulateDwMetaSql counts these rows as the financial side of a unit even
    /// where a unit has no ledger lines. The period bounds are both stored, and period_display_name
    /// is the label shown for the period.
    /// </summary>
    private const string CreateFactBudgetEntries = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'fact_budget_entries')
		CREATE TABLE fact_budget_entries (
			id                   INT              NOT NULL,
			metadata_record_id   INT              NOT NULL,
			ou_id                INT              NOT NULL,
			account_number       INT              NOT NULL,
			period_part_id       INT              NOT NULL,
			period_start_date    DATE             NOT NULL,
			period_end_date      DATE             NOT NULL,
			period_display_name  NVARCHAR(255)    NULL,
			amount               DECIMAL(18, 2)   NOT NULL,
			created_at           DATETIMEOFFSET   NOT NULL,
			updated_at           DATETIMEOFFSET   NOT NULL,
			CONSTRAINT PK_fact_budget_entries PRIMARY KEY (id)
		);";

    /// <summary>
    /// Creates every secondary index behind a guard on its name in sys.indexes. Each name is
    /// checked database-wide, so a new index needs a name not used on any other table. Many indexes
    /// are filtered to non-NULL values, which keeps them small for sparse keys and lets them serve
    /// only equality or range lookups on set values. Every table named here has to exist before
    /// this batch runs, so it belongs after all creates and migrations.
    /// </summary>
    private const string CreateIndexes = @"
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_financial_date')
			CREATE INDEX IX_fact_financial_entries_financial_date ON fact_financial_entries (financial_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_account_id')
			CREATE INDEX IX_fact_financial_entries_account_id ON fact_financial_entries (account_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_ou_id')
			CREATE INDEX IX_fact_financial_entries_ou_id ON fact_financial_entries (ou_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_actor_id')
			CREATE INDEX IX_fact_financial_entries_actor_id ON fact_financial_entries (actor_id) WHERE actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_created_at')
			CREATE INDEX IX_fact_financial_entries_created_at ON fact_financial_entries (created_at);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_instance_id')
			CREATE INDEX IX_fact_financial_entries_instance_id ON fact_financial_entries (instance_id) WHERE instance_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_financial_entries_related_instance_id')
			CREATE INDEX IX_fact_financial_entries_related_instance_id ON fact_financial_entries (related_instance_id) WHERE related_instance_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_stock_date')
			CREATE INDEX IX_fact_stock_entries_stock_date ON fact_stock_entries (stock_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_product_id')
			CREATE INDEX IX_fact_stock_entries_product_id ON fact_stock_entries (product_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_ou_id')
			CREATE INDEX IX_fact_stock_entries_ou_id ON fact_stock_entries (ou_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_updated_at')
			CREATE INDEX IX_fact_stock_entries_updated_at ON fact_stock_entries (updated_at);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_operator_id')
			CREATE INDEX IX_fact_stock_entries_operator_id ON fact_stock_entries (operator_id) WHERE operator_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_stock_location_id')
			CREATE INDEX IX_fact_stock_entries_stock_location_id ON fact_stock_entries (stock_location_id) WHERE stock_location_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_categories_parent_category_id')
			CREATE INDEX IX_dim_product_categories_parent_category_id ON dim_product_categories (parent_category_id) WHERE parent_category_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_cash_registers_ou_id')
			CREATE INDEX IX_dim_cash_registers_ou_id ON dim_cash_registers (ou_id);

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_sales_orders_customer_actor_id')
			CREATE INDEX IX_fact_sales_orders_customer_actor_id ON fact_sales_orders (customer_actor_id) WHERE customer_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_sales_orders_updated_at')
			CREATE INDEX IX_fact_sales_orders_updated_at ON fact_sales_orders (updated_at);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_sales_orders_created_date')
			CREATE INDEX IX_fact_sales_orders_created_date ON fact_sales_orders (created_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_sales_orders_sales_order_type_id')
			CREATE INDEX IX_fact_sales_orders_sales_order_type_id ON fact_sales_orders (sales_order_type_id) WHERE sales_order_type_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoices_customer_actor_id')
			CREATE INDEX IX_fact_invoices_customer_actor_id ON fact_invoices (customer_actor_id) WHERE customer_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoices_invoice_date')
			CREATE INDEX IX_fact_invoices_invoice_date ON fact_invoices (invoice_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoices_due_date')
			CREATE INDEX IX_fact_invoices_due_date ON fact_invoices (due_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoices_updated_at')
			CREATE INDEX IX_fact_invoices_updated_at ON fact_invoices (updated_at);

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_purchase_invoices_supplier_actor_id')
			CREATE INDEX IX_fact_purchase_invoices_supplier_actor_id ON fact_purchase_invoices (supplier_actor_id) WHERE supplier_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_purchase_invoices_updated_at')
			CREATE INDEX IX_fact_purchase_invoices_updated_at ON fact_purchase_invoices (updated_at);

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_sales_financial_date')
			CREATE INDEX IX_fact_pos_sales_financial_date ON fact_pos_sales (financial_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_sales_completed_date')
			CREATE INDEX IX_fact_pos_sales_completed_date ON fact_pos_sales (completed_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_sales_updated_at')
			CREATE INDEX IX_fact_pos_sales_updated_at ON fact_pos_sales (updated_at);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_sales_settlement_id')
			CREATE INDEX IX_fact_pos_sales_settlement_id ON fact_pos_sales (settlement_id) WHERE settlement_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_sales_operator_id')
			CREATE INDEX IX_fact_pos_sales_operator_id ON fact_pos_sales (operator_id) WHERE operator_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_settlements_settlement_date')
			CREATE INDEX IX_fact_pos_settlements_settlement_date ON fact_pos_settlements (settlement_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_pos_settlements_accounting_appendix_no')
			CREATE INDEX IX_fact_pos_settlements_accounting_appendix_no ON fact_pos_settlements (accounting_appendix_no) WHERE accounting_appendix_no IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_registration_date')
			CREATE INDEX IX_fact_non_stock_entries_registration_date ON fact_non_stock_entries (registration_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_product_id')
			CREATE INDEX IX_fact_non_stock_entries_product_id ON fact_non_stock_entries (product_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_ou_id')
			CREATE INDEX IX_fact_non_stock_entries_ou_id ON fact_non_stock_entries (ou_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_customer_actor_id')
			CREATE INDEX IX_fact_non_stock_entries_customer_actor_id ON fact_non_stock_entries (customer_actor_id) WHERE customer_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_updated_at')
			CREATE INDEX IX_fact_non_stock_entries_updated_at ON fact_non_stock_entries (updated_at);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_operator_id')
			CREATE INDEX IX_fact_non_stock_entries_operator_id ON fact_non_stock_entries (operator_id) WHERE operator_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_actors_postal_code')
			CREATE INDEX IX_dim_actors_postal_code ON dim_actors (postal_code) WHERE postal_code IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_actors_country')
			CREATE INDEX IX_dim_actors_country ON dim_actors (country) WHERE country IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_stock_locations_ou_id')
			CREATE INDEX IX_dim_stock_locations_ou_id ON dim_stock_locations (ou_id) WHERE ou_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_budget_entries_metadata_account')
			CREATE INDEX IX_fact_budget_entries_metadata_account ON fact_budget_entries (metadata_record_id, account_number, period_start_date);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_budget_entries_ou_id')
			CREATE INDEX IX_fact_budget_entries_ou_id ON fact_budget_entries (ou_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_budget_entries_updated_at')
			CREATE INDEX IX_fact_budget_entries_updated_at ON fact_budget_entries (updated_at);

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_suppliers_product_id')
			CREATE INDEX IX_dim_product_suppliers_product_id ON dim_product_suppliers (product_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_suppliers_supplier_actor_id')
			CREATE INDEX IX_dim_product_suppliers_supplier_actor_id ON dim_product_suppliers (supplier_actor_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_suppliers_is_main')
			CREATE INDEX IX_dim_product_suppliers_is_main ON dim_product_suppliers (product_id, ou_id) WHERE is_main = 1;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_quotes_customer_actor_id')
			CREATE INDEX IX_fact_quotes_customer_actor_id ON fact_quotes (customer_actor_id) WHERE customer_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_quotes_updated_at')
			CREATE INDEX IX_fact_quotes_updated_at ON fact_quotes (updated_at);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_quotes_state')
			CREATE INDEX IX_fact_quotes_state ON fact_quotes (state);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_quotes_accepted_sales_order_id')
			CREATE INDEX IX_fact_quotes_accepted_sales_order_id ON fact_quotes (accepted_sales_order_id) WHERE accepted_sales_order_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_quotes_created_date')
			CREATE INDEX IX_fact_quotes_created_date ON fact_quotes (created_date);

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_purchase_delivery_lines_po_ref')
			CREATE INDEX IX_fact_purchase_delivery_lines_po_ref ON fact_purchase_delivery_lines (purchase_order_id, purchase_order_item_id) WHERE purchase_order_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_products_manufacturer_id')
			CREATE INDEX IX_dim_products_manufacturer_id ON dim_products (manufacturer_id) WHERE manufacturer_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_sales_order_lines_action_code_id')
			CREATE INDEX IX_fact_sales_order_lines_action_code_id ON fact_sales_order_lines (action_code_id) WHERE action_code_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoice_lines_action_code_id')
			CREATE INDEX IX_fact_invoice_lines_action_code_id ON fact_invoice_lines (action_code_id) WHERE action_code_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_invoice_lines_sales_order_item_id')
			CREATE INDEX IX_fact_invoice_lines_sales_order_item_id ON fact_invoice_lines (sales_order_item_id) WHERE sales_order_item_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_purchase_invoice_lines_po_item_id')
			CREATE INDEX IX_fact_purchase_invoice_lines_po_item_id ON fact_purchase_invoice_lines (purchase_order_item_id) WHERE purchase_order_item_id IS NOT NULL;

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_prices_lookup')
			CREATE INDEX IX_dim_product_prices_lookup ON dim_product_prices (product_id, variant_id, ou_id, sales_price_type_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_prices_type')
			CREATE INDEX IX_dim_product_prices_type ON dim_product_prices (sales_price_type_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_sales_price_types_system_name')
			CREATE INDEX IX_dim_sales_price_types_system_name ON dim_sales_price_types (system_name);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_price_preferences_lookup')
			CREATE INDEX IX_dim_product_price_preferences_lookup ON dim_product_price_preferences (product_id, variant_id, ou_id);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_product_price_preferences_ordinal')
			CREATE INDEX IX_dim_product_price_preferences_ordinal ON dim_product_price_preferences (current_ordinal_price_type_id);

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_date_year_month')
			CREATE INDEX IX_dim_date_year_month ON dim_date (year_month);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_date_year')
			CREATE INDEX IX_dim_date_year ON dim_date (year);


		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_dim_purchase_quantity_settings_lookup')
			CREATE INDEX IX_dim_purchase_quantity_settings_lookup ON dim_purchase_quantity_settings (product_id, variant_id, ou_id);

		-- fact_stock_entries: join keys used by Power BI relationship detection and view filters

		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_customer_actor_id')
			CREATE INDEX IX_fact_stock_entries_customer_actor_id ON fact_stock_entries (customer_actor_id) WHERE customer_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_supplier_actor_id')
			CREATE INDEX IX_fact_stock_entries_supplier_actor_id ON fact_stock_entries (supplier_actor_id) WHERE supplier_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_financial_date')
			CREATE INDEX IX_fact_stock_entries_financial_date ON fact_stock_entries (financial_date) WHERE financial_date IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_variant_id')
			CREATE INDEX IX_fact_stock_entries_variant_id ON fact_stock_entries (variant_id) WHERE variant_id IS NOT NULL;

		-- fact_non_stock_entries: same join keys
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_supplier_actor_id')
			CREATE INDEX IX_fact_non_stock_entries_supplier_actor_id ON fact_non_stock_entries (supplier_actor_id) WHERE supplier_actor_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_financial_date')
			CREATE INDEX IX_fact_non_stock_entries_financial_date ON fact_non_stock_entries (financial_date) WHERE financial_date IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_variant_id')
			CREATE INDEX IX_fact_non_stock_entries_variant_id ON fact_non_stock_entries (variant_id) WHERE variant_id IS NOT NULL;

		-- source_ou_id: internal transfer dimension join
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_source_ou_id')
			CREATE INDEX IX_fact_stock_entries_source_ou_id ON fact_stock_entries (source_ou_id) WHERE source_ou_id IS NOT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_source_ou_id')
			CREATE INDEX IX_fact_non_stock_entries_source_ou_id ON fact_non_stock_entries (source_ou_id) WHERE source_ou_id IS NOT NULL;";

    /// <summary>
    /// Adds nonclustered columnstore indexes on the two entry tables for scans and aggregations.
    /// The row data stays in the tables' rowstore. The column lists are fixed, and the guard checks
    /// only the name. A column added to a table later is left out of its columnstore unless the
    /// index is dropped and created again.
    /// </summary>
    private const string CreateColumnstoreIndexes = @"
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_stock_entries_cs')
			CREATE NONCLUSTERED COLUMNSTORE INDEX IX_fact_stock_entries_cs
			ON fact_stock_entries (
				ou_id, product_id, variant_id, instance_id, kind,
				[count], reserved_count, cost_price, sales_price,
				cost_amount, sales_amount,
				customer_actor_id, supplier_actor_id, source_ou_id,
				source_type, source_id,
				discount_amount, vat_rate,
				stock_location_id, operator_id, original_operator_id,
				is_instance_purchase,
				financial_date, stock_date, created_at, updated_at
			);
		IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'IX_fact_non_stock_entries_cs')
			CREATE NONCLUSTERED COLUMNSTORE INDEX IX_fact_non_stock_entries_cs
			ON fact_non_stock_entries (
				ou_id, product_id, variant_id, instance_id, kind,
				quantity, cost_price, sales_price,
				sales_amount,
				customer_actor_id, supplier_actor_id, source_ou_id,
				source_type, source_id,
				discount_amount, vat_rate,
				operator_id, original_operator_id,
				financial_date, registration_date, created_at, updated_at
			);";

    // Existing databases predate month_label — add the column if missing
    private const string MigrateAddMonthLabel = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_date') AND name = 'month_label')
		BEGIN
			ALTER TABLE dim_date ADD month_label NVARCHAR(7) NULL;
			-- Dynamic SQL: SQL Server compiles the entire batch at once, so a plain UPDATE
			-- referencing month_label would fail at parse time even inside IF...BEGIN...END.
			-- EXEC defers compilation until runtime, after ALTER TABLE has executed.
			EXEC('UPDATE dim_date SET month_label = FORMAT(date, ''yyyy-MM'')');
			ALTER TABLE dim_date ALTER COLUMN month_label NVARCHAR(7) NOT NULL;
		END";

    // Existing databases may have English month/day names in dim_date (the display is Danish by design) —
    // FORMAT(..., 'da-DK') produces Danish values; detect such rows by the English marker 'January' and patch in place
    // (idempotent: after one run no 'January' rows remain).
    private const string MigrateDanishDateNames = @"
		IF EXISTS (SELECT 1 FROM dim_date WHERE month_name = 'January')
			UPDATE dim_date
			SET month_name = FORMAT(date, 'MMMM', 'da-DK'),
			    day_name   = FORMAT(date, 'dddd', 'da-DK');";

    // Existing databases predate the fact_open_items.due_days column — add it if missing
    private const string MigrateAddOpenItemsDueDays = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_open_items') AND name = 'due_days')
			ALTER TABLE fact_open_items ADD due_days INT NULL;";

    // Existing databases predate the dim_products.is_hour_product flag — add it if missing
    private const string MigrateAddProductIsHourProduct = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_products') AND name = 'is_hour_product')
			ALTER TABLE dim_products ADD is_hour_product BIT NOT NULL CONSTRAINT DF_dim_products_is_hour_product DEFAULT 0;";

    // Existing databases predate the dim_products.kind column - add it if missing
    private const string MigrateAddProductKind = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_products') AND name = 'kind')
			ALTER TABLE dim_products ADD kind TINYINT NULL;";

    // Existing databases predate the fact_purchase_invoice_lines account-mapping columns — add if missing
    private const string MigrateAddPurchaseInvoiceLineManualAccount = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_purchase_invoice_lines') AND name = 'is_financial_data_changed_manually')
			ALTER TABLE fact_purchase_invoice_lines ADD is_financial_data_changed_manually BIT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_purchase_invoice_lines') AND name = 'contra_account_number')
			ALTER TABLE fact_purchase_invoice_lines ADD contra_account_number INT NULL;";

    // Existing databases predate the fact_purchase_invoice_lines.booked_account_number column - add if missing
    private const string MigrateAddPurchaseInvoiceLineBookedAccount = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_purchase_invoice_lines') AND name = 'booked_account_number')
			ALTER TABLE fact_purchase_invoice_lines ADD booked_account_number INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_purchase_invoice_lines') AND name = 'product_kind')
			ALTER TABLE fact_purchase_invoice_lines ADD product_kind TINYINT NULL;";

    /// <summary>
    /// Manual stock amounts per accounting appendix key, one row each. The OBJECT_ID type 'U' check
    /// matches only user tables, so a view of the same name does not stop the create. entries is
    /// required and holds the count of entries behind the manual amount.
    /// </summary>
    private const string CreateDimManualStockAppendix = @"
		IF OBJECT_ID('dim_manual_stock_appendix', 'U') IS NULL
		CREATE TABLE dim_manual_stock_appendix (
			key_accounting_appendix NVARCHAR(41)   NOT NULL PRIMARY KEY,
			financial_date          DATE           NOT NULL,
			manual_amount           DECIMAL(19, 2) NOT NULL,
			entries                 INT            NOT NULL
		);";

    // Drop the old dim_products.is_work_hours flag (and its default constraint) if still present.
    private const string MigrateDropProductIsWorkHours = @"
		IF EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_products') AND name = 'is_work_hours')
		BEGIN
			IF EXISTS (SELECT 1 FROM sys.default_constraints WHERE name = 'DF_dim_products_is_work_hours')
				ALTER TABLE dim_products DROP CONSTRAINT DF_dim_products_is_work_hours;
			ALTER TABLE dim_products DROP COLUMN is_work_hours;
		END";
    /// <summary>
    /// Adds the nullable dw_meta_id to older dim_org_units tables. PopulateDwMetaSql writes and
    /// joins on it, so this has to run before that batch on an existing database.
    /// </summary>
    private const string MigrateAddOrgUnitDwMeta = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_org_units') AND name = 'dw_meta_id')
			ALTER TABLE dim_org_units ADD dw_meta_id INT NULL;";
    // Existing databases predate the dim_accounts sum-range bound columns — add if missing.
    // A concrete account ignores these, but a sum account covers its whole descendant range [sum_from_number, sum_to_number).
    private const string MigrateAddAccountSumBounds = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_accounts') AND name = 'sum_from_number')
			ALTER TABLE dim_accounts ADD sum_from_number INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_accounts') AND name = 'sum_to_number')
			ALTER TABLE dim_accounts ADD sum_to_number INT NULL;";
    // Existing databases predate the fact_stock_entries.is_instance_purchase column — add it if missing. Default 0 backfills existing rows, refreshed by the next sync.
    private const string MigrateAddIsInstancePurchase = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'is_instance_purchase')
			ALTER TABLE fact_stock_entries ADD is_instance_purchase BIT NOT NULL DEFAULT 0;";
    // Existing databases predate the fact_stock_entries.stock_appendix_no column — add it if missing. NULL backfills existing rows, refreshed by the next sync.
    private const string MigrateAddStockAppendixNo = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'stock_appendix_no')
			ALTER TABLE fact_stock_entries ADD stock_appendix_no INT NULL;";
    // Existing databases predate the dim_product_categories stock/cost-of-sales account columns — add if missing (NULL backfills until the next sync).
    private const string MigrateAddCategoryAccountConfig = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_product_categories') AND name = 'addition_stock_account')
			ALTER TABLE dim_product_categories
				ADD addition_stock_account INT NULL, subtraction_stock_account INT NULL,
				    cost_of_sales_account INT NULL, is_auto_book_stock_allowed BIT NULL;";
    // Existing databases predate the dim_product_categories revenue/discount/opposite-accounting account columns — add if missing (NULL backfills until the next sync).
    private const string MigrateAddCategorySalesAccounts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_product_categories') AND name = 'sales_account')
			ALTER TABLE dim_product_categories
				ADD sales_account INT NULL, discount_account INT NULL, used_sales_account INT NULL;";
    // Existing databases predate the dim_appendix_link comment/comment_detail columns — add if missing
    private const string MigrateAddAppendixLinkComment = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_link') AND name = 'comment')
			ALTER TABLE dim_appendix_link ADD comment NVARCHAR(200) NULL;";
    /// <summary>
    /// Adds comment_detail to an older dim_appendix_link, matching the 400-character column in its
    /// create. The guard looks only at the column, so the table has to exist by the time this runs.
    /// </summary>
    private const string MigrateAddAppendixLinkCommentDetail = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_link') AND name = 'comment_detail')
			ALTER TABLE dim_appendix_link ADD comment_detail NVARCHAR(400) NULL;";
    /// <summary>
    /// Checks that dim_revenue_appendix exists before adding comment_detail. Before the table is
    /// created this does nothing, and the create then includes the column.
    /// </summary>
    private const string MigrateAddRevenueAppendixCommentDetail = @"
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_revenue_appendix')
		   AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_revenue_appendix') AND name = 'comment_detail')
			ALTER TABLE dim_revenue_appendix ADD comment_detail NVARCHAR(400) NULL;";
    /// <summary>
    /// Same pattern for stock_appendix_numbers: it checks that the table exists, then that the
    /// column is absent, and adds a nullable text column of up to 200 characters to match the
    /// create.
    /// </summary>
    private const string MigrateAddRevenueAppendixStockNumbers = @"
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_revenue_appendix')
		   AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_revenue_appendix') AND name = 'stock_appendix_numbers')
			ALTER TABLE dim_revenue_appendix ADD stock_appendix_numbers NVARCHAR(200) NULL;";
    // Existing databases predate the fact_stock_entries.settled_entry_id column — add it if missing (NULL backfills existing rows, refreshed by the next sync).
    private const string MigrateAddStockSettledEntryId = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'settled_entry_id')
			ALTER TABLE fact_stock_entries ADD settled_entry_id INT NULL;";
    // Existing databases predate the fact_stock_entries.effective_date column — add it if missing (NULL backfills until the next sync).
    private const string MigrateAddStockEffectiveDate = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'effective_date')
			ALTER TABLE fact_stock_entries ADD effective_date DATE NULL;";
    // Existing databases predate the fact_non_stock_entries.effective_date column — add it if missing (NULL backfills until the next sync).
    private const string MigrateAddNonStockEffectiveDate = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_non_stock_entries') AND name = 'effective_date')
			ALTER TABLE fact_non_stock_entries ADD effective_date DATE NULL;";
    // Existing databases predate the per-entry action-code combination override columns (Salgstype=Combination) — add if missing (NULL on non-revenue entries until the next sync).
    private const string MigrateAddEntryActionCodeOverrides = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'include_in_revenue_override')
			ALTER TABLE fact_stock_entries ADD include_in_revenue_override BIT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'include_in_db_override')
			ALTER TABLE fact_stock_entries ADD include_in_db_override BIT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_non_stock_entries') AND name = 'include_in_revenue_override')
			ALTER TABLE fact_non_stock_entries ADD include_in_revenue_override BIT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_non_stock_entries') AND name = 'include_in_db_override')
			ALTER TABLE fact_non_stock_entries ADD include_in_db_override BIT NULL;";
    // Existing databases predate the fact_stock_entries.is_draft_purchase column — add it if missing (NULL backfills until the entry is re-booked as a purchase).
    private const string MigrateAddStockDraftPurchase = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'is_draft_purchase')
			ALTER TABLE fact_stock_entries ADD is_draft_purchase BIT NULL;";
    // Existing databases predate the fact_cost_price_adjustments.is_stock_draft_booked column — add it if missing (NULL backfills until the next stock-entry sync re-joins it).
    private const string MigrateAddCostPriceAdjustmentStockDraftBooked = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_cost_price_adjustments') AND name = 'is_stock_draft_booked')
			ALTER TABLE fact_cost_price_adjustments ADD is_stock_draft_booked BIT NULL;";
    // Existing databases predate the persisted per-worklog invoiced-amount columns – add them; NOT NULL DEFAULT 0 backfills existing rows,
    // then RecomputeTaskWorklogInvoicedAmountsSql refills them.
    private const string MigrateAddWorklogInvoicedAmounts = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'invoiced_hours')
			ALTER TABLE fact_task_worklogs ADD invoiced_hours DECIMAL(28,4) NOT NULL DEFAULT 0, invoiced_amount_ex_vat DECIMAL(28,4) NOT NULL DEFAULT 0, order_amount_ex_vat DECIMAL(28,4) NOT NULL DEFAULT 0;";
    // Added after the initial invoiced-amount backfill; NOT NULL DEFAULT 0 backfills existing rows until the next recompute.
    private const string MigrateAddWorklogOrderHours = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'order_hours')
			ALTER TABLE fact_task_worklogs ADD order_hours DECIMAL(28,4) NOT NULL DEFAULT 0;";
    // Existing databases predate the persisted key_stock_appendix join column – add it if missing.
    private const string MigrateAddKeyStockAppendix = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'key_stock_appendix')
			ALTER TABLE fact_stock_entries ADD key_stock_appendix AS CAST(COALESCE(metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(stock_appendix_no AS NVARCHAR(20)) PERSISTED;";
    // Existing databases predate the persisted key_accounting_appendix join column – add it if missing.
    private const string MigrateAddKeyAccountingAppendix = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_financial_entries') AND name = 'key_accounting_appendix')
			ALTER TABLE fact_financial_entries ADD key_accounting_appendix AS CAST(COALESCE(metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(appendix_no AS NVARCHAR(20)) PERSISTED;";
    // dim_appendix_link: one row per stock appendix (stock_metadata_record_id, stock_appendix_no) with its accounting
    // counterpart, both sides' amounts and persisted join keys for either side.
    //
    // comment/comment_detail: the donor-accounting entry's own comment when it was booked with one, otherwise
    // mirrored from the donor stock appendix.
    private const string CreateDimAppendixLink = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_appendix_link')
		CREATE TABLE dim_appendix_link (
			stock_metadata_record_id      INT            NOT NULL,
			stock_appendix_no             INT            NOT NULL,
			accounting_metadata_record_id INT            NULL,
			accounting_appendix_number    INT            NULL,
			source_type                   NVARCHAR(50)   NULL,
			source_id                     INT            NULL,
			source_identifier             NVARCHAR(255)  NULL,
			stock_amount                  DECIMAL(28,4)  NULL,
			accounting_amount             DECIMAL(28,4)  NULL,
			comment                       NVARCHAR(200)  NULL,
			comment_detail                NVARCHAR(400)  NULL,
			key_stock_appendix            AS CAST(stock_metadata_record_id AS NVARCHAR(20)) + '_' + CAST(stock_appendix_no AS NVARCHAR(20)) PERSISTED,
			key_accounting_appendix       AS CASE WHEN accounting_appendix_number IS NULL THEN NULL
			                                      ELSE CAST(COALESCE(accounting_metadata_record_id, 0) AS NVARCHAR(20)) + '_' + CAST(accounting_appendix_number AS NVARCHAR(20)) END PERSISTED,
			CONSTRAINT PK_dim_appendix_link PRIMARY KEY (stock_metadata_record_id, stock_appendix_no)
		);";
    /// <summary>
    /// One row per accounting appendix key, comparing booked_revenue in the ledger with
    /// sales_revenue from sales. The key uses the 'metadata_appendix' text form, so it joins to the
    /// ledger's key_accounting_appendix. stock_appendix_numbers is text listing the related stock
    /// appendices.
    /// </summary>
    private const string CreateDimRevenueAppendix = @"
		IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_revenue_appendix')
		CREATE TABLE dim_revenue_appendix (
			key_accounting_appendix    NVARCHAR(41)   NOT NULL,
			accounting_appendix_number INT            NULL,
			financial_date             DATE           NULL,
			booked_revenue             DECIMAL(28,4)  NULL,
			sales_revenue              DECIMAL(28,4)  NULL,
			comment                    NVARCHAR(200)  NULL,
			comment_detail             NVARCHAR(400)  NULL,
			stock_appendix_numbers     NVARCHAR(200)  NULL,
			CONSTRAINT PK_dim_revenue_appendix PRIMARY KEY (key_accounting_appendix)
		);";
    // financial_date was added to dim_revenue_appendix after the table existed — add it if missing.
    private const string MigrateAddRevenueAppendixDate = @"
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_revenue_appendix')
		   AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_revenue_appendix') AND name = 'financial_date')
			ALTER TABLE dim_revenue_appendix ADD financial_date DATE NULL;";
    // Existing dim_appendix_link tables predate the joint stock+accounting columns (no per-side amounts) — drop so CreateDimAppendixLink rebuilds them with those columns.
    private const string MigrateRecreateDimAppendixLink = @"
		IF EXISTS (SELECT 1 FROM sys.tables WHERE name = 'dim_appendix_link')
		   AND NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_appendix_link') AND name = 'stock_amount')
			DROP TABLE dim_appendix_link;";
    /// <summary>
    /// Adds worklog_product_id and overtime_product_id to older dim_employee_norm tables, each
    /// behind its own guard. Both stay NULL until the next sync writes them.
    /// </summary>
    private const string MigrateAddEmployeeNormWorklogProduct = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_employee_norm') AND name = 'worklog_product_id')
			ALTER TABLE dim_employee_norm ADD worklog_product_id INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_employee_norm') AND name = 'overtime_product_id')
			ALTER TABLE dim_employee_norm ADD overtime_product_id INT NULL;";
    // Existing databases predate the dim_org_units supplier/price OU ref columns — add if missing (NULL backfills until the next sync).
    private const string MigrateAddOrgUnitSupplierAndPriceOu = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_org_units') AND name = 'supplier_ou_id')
			ALTER TABLE dim_org_units ADD supplier_ou_id INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_org_units') AND name = 'price_ou_id')
			ALTER TABLE dim_org_units ADD price_ou_id INT NULL;";
    // Existing databases predate the persisted key_product_ou join columns — add what's missing.
    private const string MigrateAddKeyProductOu = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_product_suppliers') AND name = 'key_product_ou')
			ALTER TABLE dim_product_suppliers ADD key_product_ou AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_product_prices') AND name = 'key_product_ou')
			ALTER TABLE dim_product_prices ADD key_product_ou AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_product_price_preferences') AND name = 'key_product_ou')
			ALTER TABLE dim_product_price_preferences ADD key_product_ou AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_purchase_quantity_settings') AND name = 'key_product_ou')
			ALTER TABLE dim_purchase_quantity_settings ADD key_product_ou AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'key_product_ou')
			ALTER TABLE fact_stock_entries ADD key_product_ou AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_non_stock_entries') AND name = 'key_product_ou')
			ALTER TABLE fact_non_stock_entries ADD key_product_ou AS CAST(product_id AS NVARCHAR(20)) + '_' + CAST(ou_id AS NVARCHAR(20)) PERSISTED;";
    // Existing databases predate the dim_actors.customer_identifier / supplier_identifier columns.
    private const string MigrateAddActorIdentifiers = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_actors') AND name = 'customer_identifier')
			ALTER TABLE dim_actors ADD customer_identifier NVARCHAR(255) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_actors') AND name = 'supplier_identifier')
			ALTER TABLE dim_actors ADD supplier_identifier NVARCHAR(255) NULL;";
    // Existing databases predate the dim_actors creditor_payment_term_name / creditor_payment_due_days columns
    private const string MigrateAddCreditorPaymentTerms = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_actors') AND name = 'creditor_payment_term_name')
			ALTER TABLE dim_actors ADD creditor_payment_term_name NVARCHAR(255) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_actors') AND name = 'creditor_payment_due_days')
			ALTER TABLE dim_actors ADD creditor_payment_due_days INT NULL;";
    // Existing databases predate the fact_task_worklogs time-registration/approval/stage columns — add if missing (is_approved backfills 0, the rest NULL until the next sync).
    private const string MigrateAddWorklogTimesAndApproval = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'start_time_minutes')
			ALTER TABLE fact_task_worklogs ADD start_time_minutes INT NULL, end_time_minutes INT NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'is_approved')
			ALTER TABLE fact_task_worklogs ADD
				is_approved BIT NOT NULL CONSTRAINT DF_fact_task_worklogs_is_approved DEFAULT 0,
				approved_at DATETIMEOFFSET NULL,
				approved_up_to DATE NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'stage')
			ALTER TABLE fact_task_worklogs ADD
				stage AS (CASE WHEN invoiced_hours > 0 THEN 3 WHEN is_booked = 1 THEN 2 ELSE 1 END) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'stage_name')
			ALTER TABLE fact_task_worklogs ADD
				stage_name AS (CASE WHEN invoiced_hours > 0 THEN N'Faktureret' WHEN is_booked = 1 THEN N'Overført til salgsordre' ELSE N'Registreret' END) PERSISTED;";
    // Existing databases predate the dim_products aggregation identifier/display-name columns — add if missing (NULL backfills until the next sync).
    private const string MigrateAddProductAggregationText = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('dim_products') AND name = 'aggregation_identifier')
			ALTER TABLE dim_products ADD
				aggregation_identifier NVARCHAR(50) NULL,
				aggregation_display_name NVARCHAR(255) NULL;";
    // Existing databases predate the fact_task_worklogs hour-product name/category and address/postal-district columns — add which is missing (NULL backfills until the next sync).
    private const string MigrateAddWorklogHourProductAndAddress = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'hour_product_name')
			ALTER TABLE fact_task_worklogs ADD
				hour_product_name NVARCHAR(400) NULL,
				hour_product_category_id INT NULL,
				hour_product_category NVARCHAR(400) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_task_worklogs') AND name = 'address_line')
			ALTER TABLE fact_task_worklogs ADD
				address_line NVARCHAR(400) NULL,
				postal_code NVARCHAR(50) NULL,
				postal_district NVARCHAR(200) NULL;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_tasks') AND name = 'address_line')
			ALTER TABLE fact_tasks ADD
				address_line NVARCHAR(400) NULL,
				postal_code NVARCHAR(50) NULL,
				postal_district NVARCHAR(200) NULL;";
    // Existing databases predate the fact_quotes.operator_user_id column — add if missing (null until the next sync).
    private const string MigrateAddQuoteOperator = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_quotes') AND name = 'operator_user_id')
			ALTER TABLE fact_quotes ADD operator_user_id INT NULL;";
    // Existing databases predate the fact_stock_entries/fact_non_stock_entries.sales_amount_ex_vat columns — add if missing (derived from sales_amount + vat_rate).
    private const string MigrateAddSalesAmountExVat = @"
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_stock_entries') AND name = 'sales_amount_ex_vat')
			ALTER TABLE fact_stock_entries ADD
				sales_amount_ex_vat AS CAST(sales_amount / CASE WHEN vat_rate > 0 THEN (1 + vat_rate / 100.0) ELSE 1.0 END AS DECIMAL(18, 2)) PERSISTED;
		IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('fact_non_stock_entries') AND name = 'sales_amount_ex_vat')
			ALTER TABLE fact_non_stock_entries ADD
				sales_amount_ex_vat AS CAST(sales_amount / CASE WHEN vat_rate > 0 THEN (1 + vat_rate / 100.0) ELSE 1.0 END AS DECIMAL(18, 2)) PERSISTED;";
    // Drops the obsolete fact_sales_lines view.
    private const string MigrateDropOldSalesLinesView = @"
		DROP VIEW IF EXISTS fact_sales_lines;";
}
