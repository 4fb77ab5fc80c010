/*
 * Holds the SQL Server DDL for the license billing database as string constants: raw staging
 * tables (stg_*), history and dimension tables (lic_*), hand-kept override and exclusion lists,
 * the proposal workflow tables (sub_*) and two views. Each CREATE TABLE first checks sys.tables
 * for the name in schema dbo, so every script can run again without error, but it never changes a
 * table that already exists. Shape changes therefore go through the drop-and-rebuild script or
 * through ALTER statements guarded by COL_LENGTH. That drop script must run before the CREATE
 * statements, and each view must be created after the tables it reads. StagingTables and
 * FinalTables pair a table name with its DDL for callers that loop over them, and SnapshotTable
 * names the monthly snapshot table on its own.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

/// <summary>
/// DDL for the internal license billing overview (database InternalStatisticsDataLicenseBilling,
/// bare tables as with the InternalStatisticsData tables: the database name provides the prefix).
///
/// Staging tables (stg_*) are fully replaced in refresh runs; final tables (lic_*) are the
/// immutable history - nothing is ever deleted from them. Identifier conventions follow the
/// InternalStatisticsData databases: platform (Speedadmin/Litra/Enterprise), tenant = SQL
/// Server schema name, DW-oriented names. No recursive structures: OU ancestors are
/// denormalized as a sentinel-padded path of ancestor ids (see the Setup action's rule).
/// </summary>
internal static class LicenseBillingSchema
{
    /// <summary>
    /// Only platform, schema_name, tenant_name and organizational_unit_id are required, and every
    /// flag and name may be NULL. DropOutdatedSubscriptionLineTables checks for ancestor_ids. If
    /// that column were taken out of this definition, every run would drop the table and build it
    /// again. The lic_unmatched_cvr view reads is_primary_billing_ou, organizational_identifier and
    /// billing_organizational_identifier straight from this staging table, so renaming any of them
    /// breaks the view.
    /// </summary>
    public const string CreateStgBillingOu =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_billing_ou' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_billing_ou (
    platform                          VARCHAR(50)   NOT NULL,
    schema_name                       VARCHAR(100)  NOT NULL,
    tenant_name                       VARCHAR(255)  NOT NULL,
    organizational_unit_id            INT           NOT NULL,
    organizational_unit_display_name  NVARCHAR(255) NULL,
    organizational_identifier         VARCHAR(50)   NULL,
    billing_organizational_identifier VARCHAR(50)   NULL,
    qualara_customer_number               VARCHAR(50)   NULL,
    is_stock_ou                       BIT           NULL,
    is_webshop_ou                     BIT           NULL,
    is_holding_ou                     BIT           NULL,
    is_billing_ou                     BIT           NULL,
    is_primary_billing_ou             BIT           NULL,
    is_active                         BIT           NULL,
    is_disabled                       BIT           NULL,
    yearly_financial_entries_count    INT           NULL,
    address_seen_order                INT           NULL,
    business_address                  NVARCHAR(255) NULL,
    billing_ou_id                     INT           NULL,
    billing_ou_display_name           NVARCHAR(255) NULL,
    has_stock_activity                BIT           NULL,
    ancestor_ids                      VARCHAR(400)  NULL
)";

    /// <summary>
    /// No key is declared, so nothing stops the same user name from appearing more than once for an
    /// OU. The timestamps are DATETIMEOFFSET, so the source offset is stored with each value.
    /// last_activity is the column the drop script checks for, so removing it here would make every
    /// run drop and rebuild this table.
    /// </summary>
    public const string CreateStgUser =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_user' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_user (
    platform               VARCHAR(50)    NOT NULL,
    tenant_name            VARCHAR(255)   NOT NULL,
    organizational_unit_id INT            NOT NULL,
    user_name              NVARCHAR(255)  NOT NULL,
    first_logged_in_at     DATETIMEOFFSET NULL,
    last_sale_at           DATETIMEOFFSET NULL,
    last_activity          NVARCHAR(100)  NULL
)";

    /// <summary>
    /// The table has an activity name and a count rather than one column per activity kind. One
    /// user can therefore take several rows, one for each kind listed in the inline comment.
    /// activity is the column the drop script checks for, so an older table without it is rebuilt,
    /// and removing it from this definition would drop the table on every run.
    /// </summary>
    public const string CreateStgAdmUser =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_adm_user' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_adm_user (
    platform               VARCHAR(50)   NOT NULL,
    tenant_name            VARCHAR(255)  NOT NULL,
    organizational_unit_id INT           NOT NULL,
    user_name              NVARCHAR(255) NOT NULL,
    activity               VARCHAR(50)   NULL,   -- purchase_invoices | manual_appendixes | purchase_orders | purchase_deliveries
    activity_count         INT           NULL
)";

    /// <summary>
    /// enabled is a NOT NULL INT, not a BIT, so it is not limited to 0 and 1. reason and
    /// reason_count are nullable, so a row can record only that the feature is enabled. reason is
    /// the column the drop script checks for, so it must stay in this definition.
    /// </summary>
    public const string CreateStgAdvSalesOrder =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_adv_salesorder' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_adv_salesorder (
    platform               VARCHAR(50)  NOT NULL,
    tenant_name            VARCHAR(255) NOT NULL,
    organizational_unit_id INT          NOT NULL,
    enabled                INT          NOT NULL,
    reason                 VARCHAR(50)  NULL,   -- so_action_codes | so_line_states | invoice_action_codes | so_signatures | my_day
    reason_count           INT          NULL,
    user_name              NVARCHAR(255) NULL   -- my_day: the user with access
)";

    /// <summary>
    /// Both feature and [count] are NOT NULL, so a loader has to write 0 rather than NULL when a
    /// feature has no uses. The name is bracket-quoted here and in lic_fact_billing_evidence, and
    /// the queries use it the same way.
    /// </summary>
    public const string CreateStgFeature =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_feature' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_feature (
    platform               VARCHAR(50)   NOT NULL,
    tenant_name            VARCHAR(255)  NOT NULL,
    organizational_unit_id INT           NOT NULL,
    feature                NVARCHAR(100) NOT NULL,
    [count]                INT           NOT NULL
)";

    /// <summary>
    /// detail is NVARCHAR(500), the same width as lic_job_exclude.job and
    /// lic_fact_billing_evidence.detail. Widening it would mean widening those columns too, or
    /// longer texts would stop matching or would be cut off when copied.
    /// </summary>
    public const string CreateStgFeatureDetail =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_feature_detail' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_feature_detail (
    platform               VARCHAR(50)   NOT NULL,
    tenant_name            VARCHAR(255)  NOT NULL,
    organizational_unit_id INT           NOT NULL,
    feature                NVARCHAR(100) NOT NULL,
    detail                 NVARCHAR(500) NULL
)";

    /// <summary>
    /// No key is declared here, while lic_dim_price makes license_key its primary key. A license
    /// key that appears twice in staging would break that key when it is copied across. The price
    /// may be NULL, so a key can be listed without an amount.
    /// </summary>
    public const string CreateStgPrice =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_price' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_price (
    license_key          NVARCHAR(100)  NOT NULL,
    monthly_price_ex_vat DECIMAL(18, 2) NULL
)";

    /// <summary>
    /// license_key is required, but organizational_identifier may be NULL. The lic_unmatched_cvr
    /// view skips rows with a NULL identifier. For the rest, it compares the identifier with both
    /// identifier columns of the primary billing OUs in stg_billing_ou.
    /// </summary>
    public const string CreateStgInvoice =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_invoice' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_invoice (
    organizational_identifier VARCHAR(50)    NULL,
    license_key               NVARCHAR(100)  NOT NULL,
    invoice_identifier        NVARCHAR(50)   NULL,
    identifier                NVARCHAR(100)  NULL,
    invoiced_amount_wo_vat    DECIMAL(18, 2) NULL
)";

    /// <summary>
    /// There are no platform or tenant columns, so organizational_identifier is the only link from
    /// these rows to a tenant. Quantities keep four decimals and amounts keep two. For example, a
    /// quantity of 2.5 and an amount of 199.99 are both stored as given.
    /// </summary>
    public const string CreateStgNextSubscription =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_next_subscription' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_next_subscription (
    organizational_identifier            VARCHAR(50)    NULL,
    product_identifier                   NVARCHAR(100)  NULL,
    quantity                             DECIMAL(18, 4) NULL,
    effective_quantity                   DECIMAL(18, 4) NULL,
    monthly_amount_ex_vat                DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat_wo_discount    DECIMAL(18, 2) NULL,
    discount_amount                      DECIMAL(18, 2) NULL
)";

    // Superseded column shapes: stale incompatible tables are dropped so they are rebuilt
    // on the current shape.
    public const string DropOutdatedSubscriptionLineTables =
        @"
IF OBJECT_ID('dbo.stg_cr_subscription_line', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_cr_subscription_line', 'item_display_name') IS NULL
    DROP TABLE dbo.stg_cr_subscription_line;
IF OBJECT_ID('dbo.lic_cr_subscription_line', 'U') IS NOT NULL AND COL_LENGTH('dbo.lic_cr_subscription_line', 'item_display_name') IS NULL
    DROP TABLE dbo.lic_cr_subscription_line;
IF OBJECT_ID('dbo.stg_adm_user', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_adm_user', 'activity') IS NULL
    DROP TABLE dbo.stg_adm_user;
IF OBJECT_ID('dbo.stg_cr_customer', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_cr_customer', 'customer_name') IS NULL
    DROP TABLE dbo.stg_cr_customer;
IF OBJECT_ID('dbo.stg_billing_ou', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_billing_ou', 'ancestor_ids') IS NULL
    DROP TABLE dbo.stg_billing_ou;
IF OBJECT_ID('dbo.stg_user', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_user', 'last_activity') IS NULL
    DROP TABLE dbo.stg_user;
IF OBJECT_ID('dbo.stg_cr_subscription_invoice', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_cr_subscription_invoice', 'covered_months') IS NULL
    DROP TABLE dbo.stg_cr_subscription_invoice;
IF OBJECT_ID('dbo.lic_cr_subscription_invoice', 'U') IS NOT NULL AND COL_LENGTH('dbo.lic_cr_subscription_invoice', 'covered_months') IS NULL
    DROP TABLE dbo.lic_cr_subscription_invoice;
IF OBJECT_ID('dbo.stg_adv_salesorder', 'U') IS NOT NULL AND COL_LENGTH('dbo.stg_adv_salesorder', 'reason') IS NULL
    DROP TABLE dbo.stg_adv_salesorder;
IF OBJECT_ID('dbo.lic_fact_billing_evidence', 'U') IS NOT NULL AND COL_LENGTH('dbo.lic_fact_billing_evidence', 'note') IS NULL
    DROP TABLE dbo.lic_fact_billing_evidence;";

    /// <summary>
    /// The column list must stay identical, in order and type, to CrSubscriptionLineColumns and to
    /// the block in lic_cr_subscription_line from customer_subscription_id to
    /// monthly_amount_ex_vat. The drop script checks for item_display_name in both the staging and
    /// the final table. Removing it would rebuild them on every run, and for the final table that
    /// wipes its history. item_quantity and effective_quantity keep only two decimals, where
    /// stg_next_subscription keeps four, so a value like 0.125 loses its last digit here.
    /// </summary>
    public const string CreateStgCrSubscriptionLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_subscription_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_subscription_line (
    customer_subscription_id              INT            NOT NULL,
    actor_id                              INT            NOT NULL,
    customer_number                       NVARCHAR(50)   NULL,
    customer_name                         NVARCHAR(255)  NULL,
    customer_email                        NVARCHAR(255)  NULL,
    organizational_identifier             VARCHAR(50)    NULL,
    debtor_category                       NVARCHAR(255)  NULL,
    subject                               NVARCHAR(255)  NULL,
    template_id                           INT            NOT NULL,
    template_name                         NVARCHAR(255)  NULL,
    period_kind                           INT            NOT NULL,
    months_per_period                     INT            NULL,
    is_template_paused                    BIT            NOT NULL,
    start_period                          DATETIME2      NULL,
    end_at                                DATETIME2      NULL,
    last_run_at                           DATETIME2      NULL,
    next_run_at                           DATETIME2      NULL,
    is_active                             BIT            NOT NULL,
    discount_amount                       DECIMAL(18, 2) NULL,
    discount_percent                      DECIMAL(18, 4) NULL,
    discount_fixed_price                  DECIMAL(18, 2) NULL,
    factor_price                          DECIMAL(18, 4) NULL,
    factor_quantity                       DECIMAL(18, 4) NULL,
    item_id                               INT            NOT NULL,
    item_order                            INT            NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NULL,
    item_display_name                     NVARCHAR(255)  NULL,
    item_quantity                         DECIMAL(18, 2) NOT NULL,
    effective_quantity                    DECIMAL(18, 2) NULL,
    list_unit_price_incl_vat              DECIMAL(18, 2) NULL,
    unit_price_incl_vat                   DECIMAL(18, 2) NULL,
    list_line_amount_incl_vat             DECIMAL(18, 2) NULL,
    line_amount_incl_vat                  DECIMAL(18, 2) NULL,
    line_amount_after_discount_incl_vat   DECIMAL(18, 2) NULL,
    monthly_list_amount_ex_vat            DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat_wo_discount     DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat                 DECIMAL(18, 2) NULL
)";

    /// <summary>
    /// Private copy of the CR subscription line column block, in the same order and with the same
    /// types and nullability as stg_cr_subscription_line and the matching part of
    /// lic_cr_subscription_line. A column added to one of the three has to be added to the other
    /// two in the same place.
    /// </summary>
    private const string CrSubscriptionLineColumns = @"
    customer_subscription_id              INT            NOT NULL,
    actor_id                              INT            NOT NULL,
    customer_number                       NVARCHAR(50)   NULL,
    customer_name                         NVARCHAR(255)  NULL,
    customer_email                        NVARCHAR(255)  NULL,
    organizational_identifier             VARCHAR(50)    NULL,
    debtor_category                       NVARCHAR(255)  NULL,
    subject                               NVARCHAR(255)  NULL,
    template_id                           INT            NOT NULL,
    template_name                         NVARCHAR(255)  NULL,
    period_kind                           INT            NOT NULL,
    months_per_period                     INT            NULL,
    is_template_paused                    BIT            NOT NULL,
    start_period                          DATETIME2      NULL,
    end_at                                DATETIME2      NULL,
    last_run_at                           DATETIME2      NULL,
    next_run_at                           DATETIME2      NULL,
    is_active                             BIT            NOT NULL,
    discount_amount                       DECIMAL(18, 2) NULL,
    discount_percent                      DECIMAL(18, 4) NULL,
    discount_fixed_price                  DECIMAL(18, 2) NULL,
    factor_price                          DECIMAL(18, 4) NULL,
    factor_quantity                       DECIMAL(18, 4) NULL,
    item_id                               INT            NOT NULL,
    item_order                            INT            NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NULL,
    item_display_name                     NVARCHAR(255)  NULL,
    item_quantity                         DECIMAL(18, 2) NOT NULL,
    effective_quantity                    DECIMAL(18, 2) NULL,
    list_unit_price_incl_vat              DECIMAL(18, 2) NULL,
    unit_price_incl_vat                   DECIMAL(18, 2) NULL,
    list_line_amount_incl_vat             DECIMAL(18, 2) NULL,
    line_amount_incl_vat                  DECIMAL(18, 2) NULL,
    line_amount_after_discount_incl_vat   DECIMAL(18, 2) NULL,
    monthly_list_amount_ex_vat            DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat_wo_discount     DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat                 DECIMAL(18, 2) NULL";

    /// <summary>
    /// Adds tenant_key, platform, tenant and the billing OU id and name in front of the CR columns,
    /// and synced_at after them. No key is declared, so the same customer_subscription_id and
    /// item_id can appear under several synced_at values, and only synced_at tells those copies
    /// apart. item_display_name is checked by the drop script, so removing it here would drop this
    /// history table.
    /// </summary>
    public const string CreateCrSubscriptionLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_subscription_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_subscription_line (
    tenant_key                            VARCHAR(320)   NOT NULL,
    platform                              VARCHAR(50)    NOT NULL,
    tenant                                VARCHAR(255)   NOT NULL,
    billing_ou_id                         INT            NULL,
    billing_ou_display_name               NVARCHAR(255)  NULL,
    customer_subscription_id              INT            NOT NULL,
    actor_id                              INT            NOT NULL,
    customer_number                       NVARCHAR(50)   NULL,
    customer_name                         NVARCHAR(255)  NULL,
    customer_email                        NVARCHAR(255)  NULL,
    organizational_identifier             VARCHAR(50)    NULL,
    debtor_category                       NVARCHAR(255)  NULL,
    subject                               NVARCHAR(255)  NULL,
    template_id                           INT            NOT NULL,
    template_name                         NVARCHAR(255)  NULL,
    period_kind                           INT            NOT NULL,
    months_per_period                     INT            NULL,
    is_template_paused                    BIT            NOT NULL,
    start_period                          DATETIME2      NULL,
    end_at                                DATETIME2      NULL,
    last_run_at                           DATETIME2      NULL,
    next_run_at                           DATETIME2      NULL,
    is_active                             BIT            NOT NULL,
    discount_amount                       DECIMAL(18, 2) NULL,
    discount_percent                      DECIMAL(18, 4) NULL,
    discount_fixed_price                  DECIMAL(18, 2) NULL,
    factor_price                          DECIMAL(18, 4) NULL,
    factor_quantity                       DECIMAL(18, 4) NULL,
    item_id                               INT            NOT NULL,
    item_order                            INT            NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NULL,
    item_display_name                     NVARCHAR(255)  NULL,
    item_quantity                         DECIMAL(18, 2) NOT NULL,
    effective_quantity                    DECIMAL(18, 2) NULL,
    list_unit_price_incl_vat              DECIMAL(18, 2) NULL,
    unit_price_incl_vat                   DECIMAL(18, 2) NULL,
    list_line_amount_incl_vat             DECIMAL(18, 2) NULL,
    line_amount_incl_vat                  DECIMAL(18, 2) NULL,
    line_amount_after_discount_incl_vat   DECIMAL(18, 2) NULL,
    monthly_list_amount_ex_vat            DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat_wo_discount     DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat                 DECIMAL(18, 2) NULL,
    synced_at                             DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// customer_number links to stg_billing_ou.qualara_customer_number. A table without
    /// customer_name is dropped and rebuilt.
    /// </summary>
    public const string CreateStgCrCustomer =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_customer' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_customer (
    organizational_identifier VARCHAR(50)   NULL,
    customer_id               INT           NOT NULL,
    ou_id                     INT           NOT NULL,
    customer_number           NVARCHAR(50)  NULL,  -- CustomerIdentifier = the QUALARA Kundenummer (links to operating OU.qualara_customer_number)
    customer_name             NVARCHAR(255) NULL
)";

    /// <summary>
    /// Keeps only the identifier, customer id and name from stg_cr_customer, plus synced_at. The
    /// staging table's ou_id and customer_number are not carried over. With no key, each sync can
    /// add another row for the same customer_id.
    /// </summary>
    public const string CreateCrCustomer =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_customer' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_customer (
    organizational_identifier VARCHAR(50)   NULL,
    customer_id               INT           NOT NULL,
    customer_name             NVARCHAR(255) NULL,
    synced_at                 DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Shares actor_id and product_identifier with stg_cr_subscription_line, which are the columns
    /// the two tables have in common. quantity keeps four decimals and amount_wo_vat keeps two, and
    /// no key stops the same invoice_id from appearing more than once.
    /// </summary>
    public const string CreateStgCrLastInvoiceLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_last_invoice_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_last_invoice_line (
    invoice_id         INT            NOT NULL,
    invoice_identifier NVARCHAR(50)   NULL,
    invoice_date       DATE           NULL,
    actor_id           INT            NOT NULL,
    item_order         INT            NULL,
    item_text          NVARCHAR(500)  NULL,
    product_identifier NVARCHAR(100)  NULL,
    quantity           DECIMAL(18, 4) NULL,
    amount_wo_vat      DECIMAL(18, 2) NULL
)";

    /// <summary>
    /// Has the same columns as stg_cr_last_invoice_line plus the required synced_at. Both tables
    /// are paired by name in the two lists at the end of the class.
    /// </summary>
    public const string CreateCrLastInvoiceLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_last_invoice_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_last_invoice_line (
    invoice_id         INT            NOT NULL,
    invoice_identifier NVARCHAR(50)   NULL,
    invoice_date       DATE           NULL,
    actor_id           INT            NOT NULL,
    item_order         INT            NULL,
    item_text          NVARCHAR(500)  NULL,
    product_identifier NVARCHAR(100)  NULL,
    quantity           DECIMAL(18, 4) NULL,
    amount_wo_vat      DECIMAL(18, 2) NULL,
    synced_at          DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Has one row per subscription and invoice, keyed by customer_subscription_id and invoice_id,
    /// with months_per_period copied alongside. covered_months is the column the drop script checks
    /// for, so a table without it is rebuilt when the schema is ensured.
    /// </summary>
    public const string CreateStgCrSubscriptionInvoice =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_subscription_invoice' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_subscription_invoice (
    customer_subscription_id INT            NOT NULL,
    actor_id                 INT            NOT NULL,
    months_per_period        INT            NULL,
    invoice_id               INT            NOT NULL,
    invoice_identifier       NVARCHAR(50)   NULL,
    invoice_date             DATE           NULL,
    invoice_amount_wo_vat    DECIMAL(18, 2) NULL,
    covered_months           INT            NULL
)";

    /// <summary>
    /// This table also has covered_months checked by the drop script. Removing that column from
    /// this definition would drop the whole history table, synced_at rows included, on the next
    /// run.
    /// </summary>
    public const string CreateCrSubscriptionInvoice =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_subscription_invoice' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_subscription_invoice (
    customer_subscription_id INT            NOT NULL,
    actor_id                 INT            NOT NULL,
    months_per_period        INT            NULL,
    invoice_id               INT            NOT NULL,
    invoice_identifier       NVARCHAR(50)   NULL,
    invoice_date             DATE           NULL,
    invoice_amount_wo_vat    DECIMAL(18, 2) NULL,
    covered_months           INT            NULL,
    synced_at                DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Has one row per platform, tenant and period_start date. invoice_count is required but
    /// invoice_sum_wo_vat may be NULL, so a period with a count and no sum can be stored.
    /// </summary>
    public const string CreateStgBillwerkUsage =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_billwerk_usage' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_billwerk_usage (
    platform              VARCHAR(50)    NOT NULL,
    tenant_name           VARCHAR(255)   NOT NULL,
    period_start          DATE           NOT NULL,
    invoice_sum_wo_vat    DECIMAL(18, 2) NULL,
    invoice_count         INT            NOT NULL
)";

    /// <summary>
    /// tenant_key here is VARCHAR(310), not the 320 used elsewhere. Both are wide enough for
    /// platform, '|' and tenant at their maximum lengths: 50 + 1 + 255 = 306 characters.
    /// </summary>
    public const string CreateBillwerkUsage =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_billwerk_usage' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_billwerk_usage (
    tenant_key            VARCHAR(310)   NOT NULL,
    platform              VARCHAR(50)    NOT NULL,
    tenant                VARCHAR(255)   NOT NULL,
    period_start          DATE           NOT NULL,
    invoice_sum_wo_vat    DECIMAL(18, 2) NULL,
    invoice_count         INT            NOT NULL,
    synced_at             DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Holds product setup per OU. Every flag and both account numbers are NOT NULL, and only the
    /// VAT fields may be NULL. The columns match stg_cr_sms_line, except that this table has no
    /// unit_price_wo_vat.
    /// </summary>
    public const string CreateStgCrBillwerkLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_billwerk_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_billwerk_line (
    organizational_unit_id                INT            NOT NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NOT NULL,
    product_kind                          INT            NOT NULL,
    is_custom_display_name_allowed        BIT            NOT NULL,
    is_user_defined_price_allowed         BIT            NOT NULL,
    is_price_change_allowed               BIT            NOT NULL,
    is_fractional_quantity_allowed        BIT            NOT NULL,
    should_be_booked_standalone           BIT            NOT NULL,
    is_financial_account_change_allowed   BIT            NOT NULL,
    is_product_instance_required          BIT            NOT NULL,
    sale_financial_account_number         INT            NOT NULL,
    discount_account_number               INT            NOT NULL,
    vat_rate                              DECIMAL(18, 4) NULL,
    vat_account_number                    INT            NULL,
    used_vat_rate                         DECIMAL(18, 4) NULL,
    used_vat_financial_account_number     INT            NULL
)";

    /// <summary>
    /// Has the same columns as stg_cr_billwerk_line plus synced_at. With no key, each sync can add
    /// the same OU and product again.
    /// </summary>
    public const string CreateCrBillwerkLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_billwerk_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_billwerk_line (
    organizational_unit_id                INT            NOT NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NOT NULL,
    product_kind                          INT            NOT NULL,
    is_custom_display_name_allowed        BIT            NOT NULL,
    is_user_defined_price_allowed         BIT            NOT NULL,
    is_price_change_allowed               BIT            NOT NULL,
    is_fractional_quantity_allowed        BIT            NOT NULL,
    should_be_booked_standalone           BIT            NOT NULL,
    is_financial_account_change_allowed   BIT            NOT NULL,
    is_product_instance_required          BIT            NOT NULL,
    sale_financial_account_number         INT            NOT NULL,
    discount_account_number               INT            NOT NULL,
    vat_rate                              DECIMAL(18, 4) NULL,
    vat_account_number                    INT            NULL,
    used_vat_rate                         DECIMAL(18, 4) NULL,
    used_vat_financial_account_number     INT            NULL,
    synced_at                             DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// organizational_unit_id may be NULL here, unlike most staging tables, so usage that is not
    /// tied to an OU can still be stored. sms_count and sms_parts are both required whole numbers.
    /// </summary>
    public const string CreateStgSmsUsage =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_sms_usage' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_sms_usage (
    platform                VARCHAR(50)    NOT NULL,
    tenant_name             VARCHAR(255)   NOT NULL,
    period_start            DATE           NOT NULL,
    organizational_unit_id  INT            NULL,
    sms_count               INT            NOT NULL,
    sms_parts               INT            NOT NULL
)";

    /// <summary>
    /// Replaces the staging OU id with billing_ou_id and its display name. Both may be NULL,
    /// matching the nullable OU in stg_sms_usage. tenant_key is 310 wide, which still holds the 306
    /// characters of platform plus '|' plus tenant.
    /// </summary>
    public const string CreateSmsUsage =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_sms_usage' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_sms_usage (
    tenant_key              VARCHAR(310)   NOT NULL,
    platform                VARCHAR(50)    NOT NULL,
    tenant                  VARCHAR(255)   NOT NULL,
    period_start            DATE           NOT NULL,
    billing_ou_id           INT            NULL,
    billing_ou_display_name NVARCHAR(255)  NULL,
    sms_count               INT            NOT NULL,
    sms_parts               INT            NOT NULL,
    synced_at               DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Has the same column list as stg_cr_billwerk_line plus unit_price_wo_vat. That price keeps
    /// four decimals, finer than the two-decimal amounts, so a unit price such as 0.3125 is stored
    /// in full.
    /// </summary>
    public const string CreateStgCrSmsLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_sms_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_sms_line (
    organizational_unit_id                INT            NOT NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NOT NULL,
    product_kind                          INT            NOT NULL,
    is_custom_display_name_allowed        BIT            NOT NULL,
    is_user_defined_price_allowed         BIT            NOT NULL,
    is_price_change_allowed               BIT            NOT NULL,
    is_fractional_quantity_allowed        BIT            NOT NULL,
    should_be_booked_standalone           BIT            NOT NULL,
    is_financial_account_change_allowed   BIT            NOT NULL,
    is_product_instance_required          BIT            NOT NULL,
    sale_financial_account_number         INT            NOT NULL,
    discount_account_number               INT            NOT NULL,
    vat_rate                              DECIMAL(18, 4) NULL,
    vat_account_number                    INT            NULL,
    used_vat_rate                         DECIMAL(18, 4) NULL,
    used_vat_financial_account_number     INT            NULL,
    unit_price_wo_vat                     DECIMAL(18, 4) NULL
)";

    /// <summary>
    /// Has the same columns as stg_cr_sms_line plus synced_at, and this table is also listed in
    /// FinalTables.
    /// </summary>
    public const string CreateCrSmsLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_sms_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_sms_line (
    organizational_unit_id                INT            NOT NULL,
    product_id                            INT            NOT NULL,
    product_identifier                    NVARCHAR(100)  NOT NULL,
    product_kind                          INT            NOT NULL,
    is_custom_display_name_allowed        BIT            NOT NULL,
    is_user_defined_price_allowed         BIT            NOT NULL,
    is_price_change_allowed               BIT            NOT NULL,
    is_fractional_quantity_allowed        BIT            NOT NULL,
    should_be_booked_standalone           BIT            NOT NULL,
    is_financial_account_change_allowed   BIT            NOT NULL,
    is_product_instance_required          BIT            NOT NULL,
    sale_financial_account_number         INT            NOT NULL,
    discount_account_number               INT            NOT NULL,
    vat_rate                              DECIMAL(18, 4) NULL,
    vat_account_number                    INT            NULL,
    used_vat_rate                         DECIMAL(18, 4) NULL,
    used_vat_financial_account_number     INT            NULL,
    unit_price_wo_vat                     DECIMAL(18, 4) NULL,
    synced_at                             DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Links to stg_cr_subscription_invoice through customer_subscription_id and invoice_id, and
    /// splits an invoice amount by product. product_identifier may be NULL, so an amount does not
    /// have to be tied to a product.
    /// </summary>
    public const string CreateStgCrSubscriptionInvoiceItem =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_subscription_invoice_item' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_subscription_invoice_item (
    customer_subscription_id INT            NOT NULL,
    invoice_id               INT            NOT NULL,
    product_identifier       NVARCHAR(100)  NULL,
    amount_wo_vat            DECIMAL(18, 2) NULL
)";

    /// <summary>
    /// Has the same columns as stg_cr_subscription_invoice_item plus synced_at. With no key, each
    /// sync can add another copy of a line.
    /// </summary>
    public const string CreateCrSubscriptionInvoiceItem =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_cr_subscription_invoice_item' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_cr_subscription_invoice_item (
    customer_subscription_id INT            NOT NULL,
    invoice_id               INT            NOT NULL,
    product_identifier       NVARCHAR(100)  NULL,
    amount_wo_vat            DECIMAL(18, 2) NULL,
    synced_at                DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Stores fields as name and value pairs, one row per actor and field, and holds only text
    /// values up to 255 characters. There is no lic_ counterpart in FinalTables.
    /// </summary>
    public const string CreateStgCrActorField =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_cr_actor_field' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_cr_actor_field (
    actor_id          INT           NOT NULL,
    field_system_name NVARCHAR(100) NOT NULL,
    string_value      NVARCHAR(255) NULL
)";

    /// <summary>
    /// platform is the primary key, so each platform can appear only once.
    /// </summary>
    public const string CreateDimPlatform =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_dim_platform' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_dim_platform (
    platform  VARCHAR(50)    NOT NULL PRIMARY KEY,
    synced_at DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// tenant_key is the primary key, so a second row for the same platform and tenant pair is
    /// rejected. is_cb_origin defaults to 0 when an insert leaves it out.
    /// </summary>
    public const string CreateDimTenant =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_dim_tenant' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_dim_tenant (
    tenant_key          VARCHAR(320)   NOT NULL PRIMARY KEY,   -- platform|tenant (relationship key)
    tenant              VARCHAR(255)   NOT NULL,
    platform            VARCHAR(50)    NOT NULL,
    qualara_customer_number VARCHAR(50)    NULL,
    is_cb_origin        BIT            NOT NULL DEFAULT 0,   -- migrated from the old CB Retail system (not net-new growth)
    synced_at           DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Unlike the other dimensions, this table has no primary key. billing_ou_id comes last in the
    /// CREATE because ALTER TABLE ADD appends columns at the end. This keeps the column order the
    /// same whether the table was just created or was upgraded by the ALTER below.
    /// </summary>
    public const string CreateDimBillingOu =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_dim_billing_ou' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_dim_billing_ou (
    tenant_key                        VARCHAR(320)  NOT NULL,   -- platform|tenant (relate to lic_dim_tenant)
    platform                          VARCHAR(50)   NOT NULL,
    tenant                            VARCHAR(255)  NOT NULL,
    organizational_unit_id            INT           NOT NULL,
    organizational_unit_display_name  NVARCHAR(255) NULL,
    organizational_identifier         VARCHAR(50)   NULL,
    billing_organizational_identifier VARCHAR(50)   NULL,
    billing_ou_display_name           NVARCHAR(255) NULL,
    is_stock_ou                       BIT           NULL,
    is_webshop_ou                     BIT           NULL,
    is_holding_ou                     BIT           NULL,
    is_billing_ou                     BIT           NULL,
    is_primary_billing_ou             BIT           NULL,
    is_active                         BIT           NULL,
    is_disabled                       BIT           NULL,
    qualara_customer_number               VARCHAR(50)   NULL,
    synced_at                         DATETIMEOFFSET NOT NULL,
    billing_ou_id                     INT           NULL    -- the billing OU the OU belongs to (the app: a link to an OU that is no billing OU)
);
IF COL_LENGTH('dbo.lic_dim_billing_ou', 'billing_ou_id') IS NULL
    ALTER TABLE dbo.lic_dim_billing_ou ADD billing_ou_id INT NULL;";

    /// <summary>
    /// license_key is the primary key. normalized_key and license_group are both required, so every
    /// raw key needs both values when it is inserted. The sub_* tables store the normalized form,
    /// not license_key.
    /// </summary>
    public const string CreateDimLicenseKey =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_dim_license_key' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_dim_license_key (
    license_key    NVARCHAR(100)  NOT NULL PRIMARY KEY,
    normalized_key NVARCHAR(100)  NOT NULL,
    license_group  NVARCHAR(100)  NOT NULL,
    synced_at      DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// One row per license key because of the primary key. The price may be NULL, as it may in
    /// stg_price.
    /// </summary>
    public const string CreateDimPrice =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_dim_price' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_dim_price (
    license_key          NVARCHAR(100)  NOT NULL PRIMARY KEY,
    monthly_price_ex_vat DECIMAL(18, 2) NULL,
    synced_at            DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Has an identity id. tenant_key may be NULL here, while platform and tenant are required.
    /// quantity is a whole number, unlike the decimal quantities in the CR tables.
    /// calculated_amount and invoiced_amount_wo_vat sit side by side, so the rule result and the
    /// invoiced amount can be compared on one row.
    /// </summary>
    public const string CreateFactLicenseLine =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_license_line' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_license_line (
    id                          INT IDENTITY(1,1) PRIMARY KEY,
    tenant_key                  VARCHAR(320)   NULL,   -- platform|tenant (relate to lic_dim_tenant)
    platform                    VARCHAR(50)    NOT NULL,
    tenant                      VARCHAR(255)   NOT NULL,
    organizational_unit_names   NVARCHAR(MAX)  NULL,
    billing_ou_display_name     NVARCHAR(255)  NULL,
    license_key                 NVARCHAR(100)  NOT NULL,
    organizational_identifier   VARCHAR(50)    NULL,
    quantity                    INT            NULL,
    calculated_amount           DECIMAL(18, 2) NULL,
    invoice_identifier          NVARCHAR(50)   NULL,
    invoiced_amount_wo_vat      DECIMAL(18, 2) NULL,
    synced_at                   DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Every descriptive column may be NULL, platform and tenant included. The lic_unmatched_cvr
    /// view reads the rows whose tenant is the literal 'Ukendt' and whose organizational_identifier
    /// is not NULL.
    /// </summary>
    public const string CreateFactNextSubscription =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_next_subscription' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_next_subscription (
    id                                INT IDENTITY(1,1) PRIMARY KEY,
    tenant_key                        VARCHAR(320)   NULL,   -- platform|tenant (relate to lic_dim_tenant)
    platform                          VARCHAR(50)    NULL,
    tenant                            VARCHAR(255)   NULL,
    billing_ou_display_name           NVARCHAR(255)  NULL,
    organizational_identifier         VARCHAR(50)    NULL,
    license_key                       NVARCHAR(100)  NULL,
    quantity                          DECIMAL(18, 4) NULL,
    effective_quantity                DECIMAL(18, 4) NULL,
    monthly_amount_ex_vat             DECIMAL(18, 2) NULL,
    monthly_amount_ex_vat_wo_discount DECIMAL(18, 2) NULL,
    discount_amount                   DECIMAL(18, 2) NULL,
    synced_at                         DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// is_adm is NOT NULL, so each row must be marked one way or the other. Of the staging user
    /// timestamps, only first_logged_in_at is kept here.
    /// </summary>
    public const string CreateFactUser =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_user' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_user (
    id                       INT IDENTITY(1,1) PRIMARY KEY,
    tenant_key               VARCHAR(320)   NULL,   -- platform|tenant (relate to lic_dim_tenant)
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    organizational_unit_id   INT            NOT NULL,
    billing_ou_display_name  NVARCHAR(255)  NULL,
    user_name                NVARCHAR(255)  NOT NULL,
    first_logged_in_at       DATETIMEOFFSET NULL,
    is_adm                   BIT            NOT NULL,
    synced_at                DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Holds only the identifier, the invoice number and the amount, with no tenant columns, since
    /// these invoices could not be tied to a tenant.
    /// </summary>
    public const string CreateFactUnknownInvoice =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_unknown_invoice' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_unknown_invoice (
    id                        INT IDENTITY(1,1) PRIMARY KEY,
    organizational_identifier VARCHAR(50)    NULL,
    invoice_identifier        NVARCHAR(50)   NULL,
    invoiced_amount_wo_vat    DECIMAL(18, 2) NULL,
    synced_at                 DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Has the same columns as lic_fact_license_line plus a required snapshot_month. It has its own
    /// identity, so its ids do not match those in the live table. It appears in neither list;
    /// SnapshotTable names it instead.
    /// </summary>
    public const string CreateFactLicenseLineSnapshot =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_license_line_snapshot' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_license_line_snapshot (
    id                          INT IDENTITY(1,1) PRIMARY KEY,
    snapshot_month              DATE           NOT NULL,
    tenant_key                  VARCHAR(320)   NULL,   -- platform|tenant (relate to lic_dim_tenant)
    platform                    VARCHAR(50)    NOT NULL,
    tenant                      VARCHAR(255)   NOT NULL,
    organizational_unit_names   NVARCHAR(MAX)  NULL,
    billing_ou_display_name     NVARCHAR(255)  NULL,
    license_key                 NVARCHAR(100)  NOT NULL,
    organizational_identifier   VARCHAR(50)    NULL,
    quantity                    INT            NULL,
    calculated_amount           DECIMAL(18, 2) NULL,
    invoice_identifier          NVARCHAR(50)   NULL,
    invoiced_amount_wo_vat      DECIMAL(18, 2) NULL,
    synced_at                   DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// The primary key allows one override per platform, tenant and OU. The force flags may be
    /// NULL. The COL_LENGTH checks add the extra_free columns to tables created before those
    /// columns existed. On a table just made by this CREATE they find the columns already there and
    /// do nothing.
    /// </summary>
    public const string CreateOuOverride =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_ou_override' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_ou_override (
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    organizational_unit_id   INT            NOT NULL,
    force_is_holding         BIT            NULL,
    force_is_billing_ou      BIT            NULL,
    note                     NVARCHAR(255)  NULL,
    extra_free_adm_users     INT            NULL,   -- agreed admin users free on top of the standard 3 (on a billing OU)
    extra_free_users         INT            NULL,   -- agreed users not counted for the base module (on a billing OU)
    extra_free_stock_ous     INT            NULL,   -- agreed extra stock units not charged (on a billing OU)
    CONSTRAINT PK_lic_ou_override PRIMARY KEY (platform, tenant, organizational_unit_id)
);
IF COL_LENGTH('dbo.lic_ou_override', 'extra_free_adm_users') IS NULL
    ALTER TABLE dbo.lic_ou_override ADD extra_free_adm_users INT NULL;
IF COL_LENGTH('dbo.lic_ou_override', 'extra_free_users') IS NULL
    ALTER TABLE dbo.lic_ou_override ADD extra_free_users INT NULL;
IF COL_LENGTH('dbo.lic_ou_override', 'extra_free_stock_ous') IS NULL
    ALTER TABLE dbo.lic_ou_override ADD extra_free_stock_ous INT NULL;";

    // Maintained list of jobs set to no-charge: their marked license keys count nothing -
    // counter and evidence alike. Matched on the detail (job) text.
    public const string CreateJobExclude =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_job_exclude' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_job_exclude (
    platform   VARCHAR(50)    NOT NULL,
    tenant     VARCHAR(255)   NOT NULL,
    job        NVARCHAR(500)  NOT NULL,   -- as stg_feature_detail.detail: 'Loaded settings file: X.ssd'
    note       NVARCHAR(255)  NULL
);";

    /// <summary>
    /// Combines two sources of unplaced CVRs. The 'abonnement' rows are next subscriptions under
    /// tenant 'Ukendt'. The 'faktura' rows are staged invoices whose CVR matches neither identifier
    /// of any primary billing OU. The OUTER APPLY then looks through all staged OUs, primary or
    /// not, and takes the lowest OU id with that CVR to name the tenant. For example, an invoice
    /// whose CVR belongs only to a non-primary OU of tenant T fails the NOT EXISTS check, is shown
    /// with crawl_tenant T, and gets the second hint.
    /// </summary>
    public const string CreateViewUnmatchedCvr =
        @"
CREATE OR ALTER VIEW dbo.lic_unmatched_cvr AS
WITH unmatched AS (
    SELECT 'abonnement' AS source,
           ns.organizational_identifier AS cvr,
           CAST(SUM(ns.monthly_amount_ex_vat) AS DECIMAL(18, 2)) AS amount_monthly,
           COUNT(*) AS line_count
    FROM dbo.lic_fact_next_subscription ns
    WHERE ns.tenant = 'Ukendt' AND ns.organizational_identifier IS NOT NULL
    GROUP BY ns.organizational_identifier
    UNION ALL
    SELECT 'faktura' AS source,
           inv.organizational_identifier AS cvr,
           CAST(SUM(inv.invoiced_amount_wo_vat) AS DECIMAL(18, 2)) AS amount_monthly,
           COUNT(*) AS line_count
    FROM dbo.stg_invoice inv
    WHERE inv.organizational_identifier IS NOT NULL
      AND NOT EXISTS (
          SELECT 1 FROM dbo.stg_billing_ou b
          WHERE b.is_primary_billing_ou = 1
            AND (b.organizational_identifier = inv.organizational_identifier
                 OR b.billing_organizational_identifier = inv.organizational_identifier))
    GROUP BY inv.organizational_identifier
)
SELECT u.source, u.cvr, u.amount_monthly, u.line_count,
       crawl.tenant_name AS crawl_tenant,
       CASE WHEN crawl.tenant_name IS NULL
            THEN 'CVR ikke fundet i crawl (lejer slettet/demo/ikke i drift)'
            ELSE 'Lejer findes i crawl, men OU er ikke primaer billing-OU' END AS hint
FROM unmatched u
OUTER APPLY (
    SELECT TOP 1 b.tenant_name
    FROM dbo.stg_billing_ou b
    WHERE b.organizational_identifier = u.cvr OR b.billing_organizational_identifier = u.cvr
    ORDER BY b.organizational_unit_id
) crawl;";

    /// <summary>
    /// Lists each distinct month_start from lic_fact_billing_ou_monthly with its year, month and a
    /// label formatted under the da-DK culture as 'MMM yyyy', an abbreviated month name followed by
    /// the year. A view cannot be created while the table it reads is missing, so this must run
    /// after CreateFactBillingOuMonthly.
    /// </summary>
    public const string CreateViewDimMonth =
        @"
CREATE OR ALTER VIEW dbo.lic_dim_month AS
SELECT DISTINCT
    month_start,
    YEAR(month_start)  AS year_nr,
    MONTH(month_start) AS month_nr,
    FORMAT(month_start, 'MMM yyyy', 'da-DK') AS month_label
FROM dbo.lic_fact_billing_ou_monthly;";

    /// <summary>
    /// Stores the year and month as separate whole numbers. With no key, the same OU and month can
    /// arrive more than once.
    /// </summary>
    public const string CreateStgActivityMonthly =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_activity_monthly' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_activity_monthly (
    platform               VARCHAR(50)  NOT NULL,
    tenant_name            VARCHAR(255) NOT NULL,
    organizational_unit_id INT          NOT NULL,
    activity_year          INT          NOT NULL,
    activity_month         INT          NOT NULL,
    entry_count            INT          NOT NULL
)";

    /// <summary>
    /// The primary key over platform, tenant, OU, year and month allows one row per OU per month.
    /// Loading a month again has to update the existing row; a second insert is rejected. This
    /// table is in neither list.
    /// </summary>
    public const string CreateActivityMonthly =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_activity_monthly' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_activity_monthly (
    platform               VARCHAR(50)  NOT NULL,
    tenant_name            VARCHAR(255) NOT NULL,
    organizational_unit_id INT          NOT NULL,
    activity_year          INT          NOT NULL,
    activity_month         INT          NOT NULL,
    entry_count            INT          NOT NULL,
    synced_at              DATETIMEOFFSET NOT NULL,
    CONSTRAINT PK_lic_activity_monthly PRIMARY KEY (platform, tenant_name, organizational_unit_id, activity_year, activity_month)
)";

    /// <summary>
    /// The primary key on month_start and tenant_key gives one row per tenant per month. All the
    /// count columns are required, so a month with no changes stores zeros. The lic_dim_month view
    /// reads this table, so the table must exist before that view is created.
    /// </summary>
    public const string CreateFactBillingOuMonthly =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_billing_ou_monthly' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_billing_ou_monthly (
    month_start             DATE           NOT NULL,
    tenant_key              VARCHAR(320)   NOT NULL,
    active_billing_ou_count INT            NOT NULL,
    new_count               INT            NOT NULL,
    churned_count           INT            NOT NULL,
    active_customer_count   INT            NOT NULL,
    new_customer_count      INT            NOT NULL,
    churned_customer_count  INT            NOT NULL,
    is_cb_origin            BIT            NOT NULL DEFAULT 0,   -- denormalized from lic_dim_tenant (see note below)
    invoiced_amount_wo_vat  DECIMAL(18, 2) NULL,   -- company revenue total, on the sentinel row only
    synced_at               DATETIMEOFFSET NOT NULL,
    CONSTRAINT PK_lic_fact_billing_ou_monthly PRIMARY KEY (month_start, tenant_key)
)";

    /// <summary>
    /// platform may be NULL, so a row can name a tenant without a platform. Duplicate pairs are
    /// removed, and then blocked, by EnsureTenantListKeys.
    /// </summary>
    public const string CreateTenantExclude =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_tenant_exclude' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_tenant_exclude (
    platform    VARCHAR(50)   NULL,
    tenant_name VARCHAR(255)  NOT NULL,
    reason      NVARCHAR(255) NULL
)";

    /// <summary>
    /// Holds just platform (which may be NULL) and tenant_name. EnsureTenantListKeys later removes
    /// duplicates and adds a unique index on the pair.
    /// </summary>
    public const string CreateTenantCbOrigin =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_tenant_cb_origin' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_tenant_cb_origin (
    platform    VARCHAR(50)   NULL,
    tenant_name VARCHAR(255)  NOT NULL
)";

    /// <summary>
    /// tenant_key is computed and persisted from the other two columns. For example, platform 'P'
    /// and tenant_name 't1' give 'P|t1', the same form the other tables use. Writers never supply
    /// it. The primary key allows one annotation per platform and tenant.
    /// </summary>
    public const string CreateChangeAnnotation =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_change_annotation' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_change_annotation (
    platform    VARCHAR(50)    NOT NULL,
    tenant_name VARCHAR(255)   NOT NULL,
    kode        NVARCHAR(50)   NULL,
    note        NVARCHAR(1000) NULL,
    tenant_key  AS (platform + '|' + tenant_name) PERSISTED,
    CONSTRAINT PK_lic_change_annotation PRIMARY KEY (platform, tenant_name)
)";

    /// <summary>
    /// Each block runs only while its unique index is missing. It first deletes duplicate rows,
    /// then creates the index, because creating a unique index fails when duplicates exist. For
    /// excludes, sorting reason DESC keeps a row that has a reason over one whose reason is NULL,
    /// since SQL Server sorts NULL lowest. For CB origin rows the survivor is arbitrary. Both
    /// ROW_NUMBER and the unique index treat NULL platforms as equal, so one NULL-platform row per
    /// tenant_name remains.
    /// </summary>
    public const string EnsureTenantListKeys =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'UX_lic_tenant_exclude' AND object_id = OBJECT_ID('dbo.lic_tenant_exclude'))
BEGIN
    ;WITH d AS (SELECT ROW_NUMBER() OVER (PARTITION BY platform, tenant_name ORDER BY reason DESC) AS rn FROM dbo.lic_tenant_exclude)
    DELETE FROM d WHERE rn > 1;
    CREATE UNIQUE INDEX UX_lic_tenant_exclude ON dbo.lic_tenant_exclude (platform, tenant_name);
END;
IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = 'UX_lic_tenant_cb_origin' AND object_id = OBJECT_ID('dbo.lic_tenant_cb_origin'))
BEGIN
    ;WITH d AS (SELECT ROW_NUMBER() OVER (PARTITION BY platform, tenant_name ORDER BY (SELECT 0)) AS rn FROM dbo.lic_tenant_cb_origin)
    DELETE FROM d WHERE rn > 1;
    CREATE UNIQUE INDEX UX_lic_tenant_cb_origin ON dbo.lic_tenant_cb_origin (platform, tenant_name);
END;";

    /// <summary>
    /// No key is declared, so each sync adds rows under its own synced_at. The COL_LENGTH check
    /// adds free_amount to a table created before that column existed, and does nothing on a table
    /// just created above.
    /// </summary>
    public const string CreateFactBillingKey =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_billing_key' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_billing_key (
    tenant_key                VARCHAR(320)   NOT NULL,
    platform                  VARCHAR(50)    NOT NULL,
    tenant                    VARCHAR(255)   NOT NULL,
    billing_ou_id             INT            NULL,
    billing_ou_display_name   NVARCHAR(255)  NULL,
    license_key               NVARCHAR(100)  NOT NULL,
    organizational_identifier VARCHAR(50)    NULL,
    quantity                  INT            NULL,
    calculated_amount         DECIMAL(18, 2) NULL,
    free_amount               DECIMAL(18, 2) NULL,   -- agreed free (lic_ou_override): the rules give calculated + free
    synced_at                 DATETIMEOFFSET NOT NULL
);
IF COL_LENGTH('dbo.lic_fact_billing_key', 'free_amount') IS NULL
    ALTER TABLE dbo.lic_fact_billing_key ADD free_amount DECIMAL(18, 2) NULL;";

    /// <summary>
    /// note is the column the drop script checks for. Removing it from this definition would make
    /// every run drop this table and the evidence it holds. [count] is required on every row,
    /// including rows whose detail is NULL.
    /// </summary>
    public const string CreateFactBillingEvidence =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_billing_evidence' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_billing_evidence (
    tenant_key                       VARCHAR(320)   NOT NULL,
    platform                         VARCHAR(50)    NOT NULL,
    tenant                           VARCHAR(255)   NOT NULL,
    billing_ou_id                    INT            NULL,
    evidence_key                     NVARCHAR(100)  NOT NULL,   -- normalized license key ('Users' for the tiers)
    organizational_unit_id           INT            NULL,
    organizational_unit_display_name NVARCHAR(255)  NULL,
    detail                           NVARCHAR(500)  NULL,       -- user name / description; NULL for plain counts
    note                             NVARCHAR(500)  NULL,       -- what the user did, e.g. '12 købsfakturaer, 3 manuelle bilag'
    [count]                          INT            NOT NULL,
    synced_at                        DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// customer_subscription_id is the primary key, so a subscription can be linked to only one
    /// platform, tenant, billing OU and key at a time. linked_at and linked_by are required on
    /// every link.
    /// </summary>
    public const string CreateSubSubscriptionLink =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'sub_subscription_link' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.sub_subscription_link (
    customer_subscription_id INT            NOT NULL PRIMARY KEY,
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    billing_ou_id            INT            NOT NULL,
    license_key              NVARCHAR(100)  NOT NULL,   -- normalized key (lic_dim_license_key.normalized_key)
    linked_at                DATETIMEOFFSET NOT NULL,
    linked_by                NVARCHAR(255)  NOT NULL,
    note                     NVARCHAR(1000) NULL
)";

    // The approved per-cell budget - the "status" baseline the proposal machinery reads.
    public const string CreateSubBaseline =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'sub_baseline' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.sub_baseline (
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    billing_ou_id            INT            NOT NULL,
    license_key              NVARCHAR(100)  NOT NULL,   -- normalized key
    calculated_quantity      INT            NULL,
    calculated_amount        DECIMAL(18, 2) NOT NULL,   -- rule amount at list price, monthly ex VAT
    subscribed_list_amount   DECIMAL(18, 2) NOT NULL,   -- the subscriptions at list price
    subscribed_amount        DECIMAL(18, 2) NOT NULL,   -- what the subscriptions actually charge
    approved_discount_amount AS (subscribed_list_amount - subscribed_amount) PERSISTED,
    approved_at              DATETIMEOFFSET NOT NULL,
    approved_by              NVARCHAR(255)  NOT NULL,
    proposal_id              INT            NULL,
    CONSTRAINT PK_sub_baseline PRIMARY KEY (platform, tenant, billing_ou_id, license_key)
)";

    /// <summary>
    /// Its identity id is what proposal_id in sub_baseline, sub_audit_log and sub_note refers to.
    /// None of those columns declares a foreign key, so the database does not check them. status is
    /// VARCHAR(20), enough for the longest listed value, 'superseded', which has 10 characters.
    /// </summary>
    public const string CreateSubProposal =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'sub_proposal' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.sub_proposal (
    id                       INT IDENTITY(1,1) PRIMARY KEY,
    created_at               DATETIMEOFFSET NOT NULL,
    created_by               NVARCHAR(255)  NOT NULL,
    kind                     VARCHAR(50)    NOT NULL,   -- restructure | usage_change | template_fix | legacy_key | ...
    status                   VARCHAR(20)    NOT NULL,   -- open | approved | rejected | applied | failed | superseded
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    billing_ou_id            INT            NULL,
    license_key              NVARCHAR(100)  NULL,
    reason                   NVARCHAR(2000) NULL,
    current_amount           DECIMAL(18, 2) NULL,       -- monthly ex VAT today
    proposed_list_amount     DECIMAL(18, 2) NULL,
    proposed_amount          DECIMAL(18, 2) NULL,       -- monthly ex VAT after the proposed discount
    payload                  NVARCHAR(MAX)  NULL,
    mail_subject             NVARCHAR(255)  NULL,
    mail_body                NVARCHAR(MAX)  NULL,
    decided_at               DATETIMEOFFSET NULL,
    decided_by               NVARCHAR(255)  NULL,
    applied_at               DATETIMEOFFSET NULL,
    apply_result             NVARCHAR(MAX)  NULL,
    mail_sent_at             DATETIMEOFFSET NULL
)";

    /// <summary>
    /// Rows only ever gain new identity ids. proposal_id, platform and tenant may all be NULL, so
    /// an entry does not have to name a proposal or a tenant.
    /// </summary>
    public const string CreateSubAuditLog =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'sub_audit_log' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.sub_audit_log (
    id          INT IDENTITY(1,1) PRIMARY KEY,
    at          DATETIMEOFFSET NOT NULL,
    by_user     NVARCHAR(255)  NOT NULL,
    action      VARCHAR(50)    NOT NULL,
    proposal_id INT            NULL,
    platform    VARCHAR(50)    NULL,
    tenant      VARCHAR(255)   NULL,
    details     NVARCHAR(MAX)  NULL
)";

    /// <summary>
    /// billing_ou_id, license_key and proposal_id may be NULL, so a note can attach to a whole
    /// tenant or to something narrower. deleted_at and deleted_by are nullable, so a note can be
    /// marked deleted while its row stays in place.
    /// </summary>
    public const string CreateSubNote =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'sub_note' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.sub_note (
    id            INT IDENTITY(1,1) PRIMARY KEY,
    platform      VARCHAR(50)    NOT NULL,
    tenant        VARCHAR(255)   NOT NULL,
    billing_ou_id INT            NULL,
    license_key   NVARCHAR(100)  NULL,   -- normalized key
    proposal_id   INT            NULL,
    note          NVARCHAR(4000) NOT NULL,
    created_at    DATETIMEOFFSET NOT NULL,
    created_by    NVARCHAR(255)  NOT NULL,
    deleted_at    DATETIMEOFFSET NULL,
    deleted_by    NVARCHAR(255)  NULL
)";

    /// <summary>
    /// Holds one company-wide amount per year and month, with no platform or tenant columns. The
    /// amount is NOT NULL, so a month with no revenue has to be stored as 0.
    /// </summary>
    public const string CreateStgRevenueMonthly =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'stg_revenue_monthly' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.stg_revenue_monthly (
    revenue_year           INT            NOT NULL,
    revenue_month          INT            NOT NULL,
    invoiced_amount_wo_vat DECIMAL(18, 2) NOT NULL
)";

    /// <summary>
    /// Has an identity id. direction and grain are free text of up to 20 characters, and the
    /// database does not restrict them to a fixed set of values. cvr and business_address may be
    /// NULL, while tenant_key, platform and tenant_name are required.
    /// </summary>
    public const string CreateFactBillingOuChange =
        @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_fact_billing_ou_change' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_fact_billing_ou_change (
    id               INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    month_start      DATE           NOT NULL,
    direction        NVARCHAR(20)   NOT NULL,
    grain            VARCHAR(20)    NOT NULL,
    tenant_key       VARCHAR(320)   NOT NULL,   -- platform|tenant → relate to lic_dim_tenant
    platform         VARCHAR(50)    NOT NULL,
    tenant_name      VARCHAR(255)   NOT NULL,
    cvr              VARCHAR(50)    NULL,
    business_address NVARCHAR(255)  NULL,
    billing_ou_display_name NVARCHAR(255) NULL,          -- billing OU/location name (billing_ou grain) so an afgang reads tenant plus location, not tenant alone
    is_cb_origin     BIT            NOT NULL DEFAULT 0,   -- the tenant migrated from the old CB Retail system
    synced_at        DATETIMEOFFSET NOT NULL
)";

    /// <summary>
    /// Pairs each staging table's dbo-qualified name with its DDL, 21 entries in all. The name in
    /// each pair must match the table named inside its SQL. A staging table defined above but left
    /// out of this list, such as lic_ou_override or the sub_* tables, is not reached through it.
    /// </summary>
    public static readonly IReadOnlyList<(string Table, string Sql)> StagingTables =
        new (string, string)[]
        {
            ("dbo.stg_billing_ou", CreateStgBillingOu),
            ("dbo.stg_user", CreateStgUser),
            ("dbo.stg_adm_user", CreateStgAdmUser),
            ("dbo.stg_adv_salesorder", CreateStgAdvSalesOrder),
            ("dbo.stg_feature", CreateStgFeature),
            ("dbo.stg_feature_detail", CreateStgFeatureDetail),
            ("dbo.stg_price", CreateStgPrice),
            ("dbo.stg_invoice", CreateStgInvoice),
            ("dbo.stg_next_subscription", CreateStgNextSubscription),
            ("dbo.stg_cr_subscription_line", CreateStgCrSubscriptionLine),
            ("dbo.stg_cr_customer", CreateStgCrCustomer),
            ("dbo.stg_cr_actor_field", CreateStgCrActorField),
            ("dbo.stg_cr_last_invoice_line", CreateStgCrLastInvoiceLine),
            ("dbo.stg_cr_subscription_invoice", CreateStgCrSubscriptionInvoice),
            ("dbo.stg_cr_subscription_invoice_item", CreateStgCrSubscriptionInvoiceItem),
            ("dbo.stg_activity_monthly", CreateStgActivityMonthly),
            ("dbo.stg_billwerk_usage", CreateStgBillwerkUsage),
            ("dbo.stg_cr_billwerk_line", CreateStgCrBillwerkLine),
            ("dbo.stg_sms_usage", CreateStgSmsUsage),
            ("dbo.stg_cr_sms_line", CreateStgCrSmsLine),
            ("dbo.stg_revenue_monthly", CreateStgRevenueMonthly)
        };

    /// <summary>
    /// Pairs each of the 20 history and dimension tables with its DDL, and the names are qualified
    /// with dbo. as in StagingTables. The snapshot table, the override and exclude lists,
    /// lic_activity_monthly, the monthly and change facts and the sub_* tables are not in this
    /// list.
    /// </summary>
    public static readonly IReadOnlyList<(string Table, string Sql)> FinalTables =
        new (string, string)[]
        {
            ("dbo.lic_dim_platform", CreateDimPlatform),
            ("dbo.lic_dim_tenant", CreateDimTenant),
            ("dbo.lic_dim_billing_ou", CreateDimBillingOu),
            ("dbo.lic_dim_license_key", CreateDimLicenseKey),
            ("dbo.lic_dim_price", CreateDimPrice),
            ("dbo.lic_cr_subscription_line", CreateCrSubscriptionLine),
            ("dbo.lic_cr_last_invoice_line", CreateCrLastInvoiceLine),
            ("dbo.lic_cr_subscription_invoice", CreateCrSubscriptionInvoice),
            ("dbo.lic_cr_subscription_invoice_item", CreateCrSubscriptionInvoiceItem),
            ("dbo.lic_fact_billing_key", CreateFactBillingKey),
            ("dbo.lic_fact_billing_evidence", CreateFactBillingEvidence),
            ("dbo.lic_fact_license_line", CreateFactLicenseLine),
            ("dbo.lic_fact_next_subscription", CreateFactNextSubscription),
            ("dbo.lic_fact_user", CreateFactUser),
            ("dbo.lic_fact_unknown_invoice", CreateFactUnknownInvoice),
            ("dbo.lic_billwerk_usage", CreateBillwerkUsage),
            ("dbo.lic_cr_billwerk_line", CreateCrBillwerkLine),
            ("dbo.lic_sms_usage", CreateSmsUsage),
            ("dbo.lic_cr_customer", CreateCrCustomer),
            ("dbo.lic_cr_sms_line", CreateCrSmsLine)
        };

    /// <summary>
    /// Gives only the snapshot table's name, with no DDL paired to it. It must match the name used
    /// in CreateFactLicenseLineSnapshot.
    /// </summary>
    public const string SnapshotTable = "dbo.lic_fact_license_line_snapshot";
}
