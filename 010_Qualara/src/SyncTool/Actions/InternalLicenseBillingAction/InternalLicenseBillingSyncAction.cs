/*
 * Copies license and billing data from the source SQL Server into Azure SQL and rebuilds the
 * derived reporting tables there. ProcessInternal first checks the connection strings and finds
 * the reference tenant's schema. It then ensures the Azure schema, reads the activity watermark
 * and lets LicenseBillingRunner crawl the platforms into in-memory DataTables. Those tables are
 * bulk-replaced, activity is merged, and LicenseBillingTransform, LicenseBillingTrend and the
 * optional snapshot run on top. One UTC timestamp taken after the crawl is passed to every write.
 * Schema setup must precede the watermark read, and the loads must precede the merge and
 * transform.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction
{
    /// <summary>
    /// All the work happens in ProcessInternal. Each helper that talks to a database opens its own
    /// SqlConnection from a connection string, so the steps share only the connection strings, the
    /// watermark string and the timestamp.
    /// </summary>
    public class InternalLicenseBillingSyncAction : BaseAction
    {
        /// <summary>
        /// Only the two base-class flags are set here; every setting is read afresh from the active
        /// step settings on each run.
        /// </summary>
        public InternalLicenseBillingSyncAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            RequiresDirectDatabaseAccess = true;
        }

        public override string ActionName => "Internal License Billing Sync";

        /// <summary>
        /// No translation is done; the localized name is the fixed ActionName.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            return ActionName;
        }

        /// <summary>
        /// Appends this action's ten settings to the base list. Every value is a string. For the
        /// platform list, the reference tenant and the threshold, ProcessInternal falls back to the
        /// same defaults as given here, so the two places should be kept in step.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var baseParameters = base.GetParameters();

            baseParameters.AddRange(new[]
            {
                new ParameterInfo
                {
                    // Both connection strings default to empty, which ProcessInternal rejects, so
                    // they must be set before a run does anything.
                    ParameterName = "SaperaConnectionString",
                    ParameterValue = "",
                    SupportOverwrite = false
                },
                new ParameterInfo
                {
                    ParameterName = "AzureSqlConnectionString",
                    ParameterValue = "",
                    SupportOverwrite = false
                },
                new ParameterInfo
                {
                    ParameterName = "TrustServerCertificate",
                    ParameterValue = "true"
                },
                new ParameterInfo
                {
                    ParameterName = "DropAndRecreate",
                    ParameterValue = "false"
                },
                new ParameterInfo
                {
                    ParameterName = "SkipCheckFor",
                    ParameterValue = ""
                },
                new ParameterInfo
                {
                    ParameterName = "Platforms",
                    ParameterValue = "Prod02,Prod03,Prod05,Prod06"
                },
                new ParameterInfo
                {
                    ParameterName = "ReferencePlatform",
                    ParameterValue = "Prod05"
                },
                new ParameterInfo
                {
                    ParameterName = "ReferenceDomain",
                    ParameterValue = "cyrirex"
                },
                new ParameterInfo
                {
                    ParameterName = "WriteMonthlySnapshot",
                    ParameterValue = "true"
                },
                new ParameterInfo
                {
                    ParameterName = "ReactivationActivityThreshold",
                    ParameterValue = "300"
                }
            });

            return baseParameters;
        }

        /// <summary>
        /// Runs the sync in a fixed order. A missing connection string or an unknown reference
        /// tenant adds an error to Model.Errors and returns before anything is written; later
        /// failures propagate as exceptions. Cancellation is observed at the explicit check below,
        /// and the token is also passed to the runner and the transform loop.
        /// </summary>
        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var parameters = Model.Settings.ActiveStepSettings;

            var saperaConnStr = parameters.GetParameterValue("SaperaConnectionString");
            var azureConnStr = parameters.GetParameterValue("AzureSqlConnectionString");
            var dropAndRecreate = parameters.GetBooleanParameterValue("DropAndRecreate");
            var writeSnapshot = parameters.GetBooleanParameterValue("WriteMonthlySnapshot");
            // Pairs come back trimmed and lower-cased, e.g. "Prod05=Demo" becomes (prod05, demo).
            var skipList = ParseSkipList(parameters.GetParameterValue("SkipCheckFor"));
            // A blank Platforms value falls back to the four default platforms inside
            // ParsePlatforms.
            var platforms = ParsePlatforms(parameters.GetParameterValue("Platforms"));
            // Coalesce only replaces blank values; a non-blank but unknown platform or domain is
            // caught by the lookup below, which then yields an empty schema.
            var referencePlatform = Coalesce(parameters.GetParameterValue("ReferencePlatform"), "Prod05");
            var referenceDomain = Coalesce(parameters.GetParameterValue("ReferenceDomain"), "cyrirex");

            // Both connection strings are checked before the first database call, so a missing one
            // stops the run without any round trip.
            if (string.IsNullOrWhiteSpace(saperaConnStr))
            {
                Model.Errors.Add("SaperaConnectionString is required.");
                return;
            }

            if (string.IsNullOrWhiteSpace(azureConnStr))
            {
                Model.Errors.Add("AzureSqlConnectionString is required.");
                return;
            }

            // Resolve the reference tenant's schema on the chosen platform by its domain.
            var referenceSchema = ResolveTenantSchema(saperaConnStr, referencePlatform, referenceDomain);
            // ResolveTenantSchema returns an empty string when no non-deleted tenant has the
            // domain, which ends the run here before the Azure schema is touched.
            if (string.IsNullOrWhiteSpace(referenceSchema))
            {
                Model.Errors.Add($"Reference tenant domain '{referenceDomain}' not found in Qualara#{referencePlatform}#master#ApplicationBuilder.dbo.Tenants.");
                return;
            }

            AddToJobResult($"Reference tenant: domain '{referenceDomain}' → {referenceSchema} on {referencePlatform}.");

            // The count matches the ReportPhaseDone calls below: schema, crawl, load, transform
            // plus trend, and the optional snapshot, giving 4 or 5.
            BeginStepProgress(writeSnapshot ? 5 : 4);

            // 1. Make sure Azure SQL has the tables we need.
            AddToJobResult("Ensuring Azure SQL schema...");
            // This must run before ReadActivityWatermark, which selects from lic_activity_monthly
            // and needs that table to exist. With DropAndRecreate the tables are dropped and
            // recreated empty here.
            EnsureAzureSchema(azureConnStr, dropAndRecreate);
            AddToJobResult("Schema ready.");
            ReportPhaseDone();

            // Cancellation is checked once between schema setup and the crawl; schema changes
            // already made stay in place.
            cancellationToken.ThrowIfCancellationRequested();

            // 2. Crawl every tenant on every platform, except the skipped ones.
            if (skipList.Count > 0)
            {
                // Logs the parsed pairs as platform=tenant in lower case, e.g. "prod05=demo".
                AddToJobResult($"Skipping {skipList.Count} tenant(s): {string.Join(", ", skipList.Select(s => s.platform + "=" + s.tenant))}");
            }

            // The watermark is a month string in yyyy-MM-01 form. It both tells the runner where
            // to start reading activity and later decides which stored months MergeActivityMonthly
            // deletes, so the same value must reach both.
            var activityFromIndex = ReadActivityWatermark(azureConnStr, dropAndRecreate);
            AddToJobResult("Crawling all platforms/tenants + reference tenant... (monthly activity from " + activityFromIndex + ")");

            // The runner gets AddToJobResult and ReportPhaseProgress as callbacks, so its log
            // lines and progress show up inside the crawl phase started above.
            var runner = new LicenseBillingRunner(saperaConnStr, platforms, skipList, referencePlatform, referenceSchema,
                AddToJobResult, ReportPhaseProgress, activityFromIndex);

            // Returns the crawled data in memory. Tables holds DataTables keyed by their Azure
            // table name, and Platforms is loaded separately into lic_dim_platform.
            var staging = runner.Run(cancellationToken);
            ReportPhaseDone();
            // Taken once after the crawl and reused for the platform rows, the activity merge,
            // every transform statement, the trend and the snapshot, so every row written in this
            // run carries the same synced_at.
            var stampedAt = System.DateTimeOffset.UtcNow;
            // Only the platform table is stamped in memory; the merge and transform receive the
            // stamp as an SQL parameter instead. Platforms must therefore have a synced_at column.
            StampSyncedAt(staging.Platforms, stampedAt);

            // Builds a summary such as "stg_feature=1200, stg_invoice=85" by stripping the "dbo."
            // prefix from each key.
            var counts = string.Join(", ", staging.Tables.Select(t => $"{t.Key.Replace("dbo.", "")}={t.Value.Rows.Count}"));
            AddToJobResult("Crawl done — " + counts + ". Loading staging...");

            // 3. Load staging into Azure SQL (full swap).
            foreach (var table in staging.Tables)
            {
                // Each table gets its own truncate and bulk load, so afterwards each Azure staging
                // table holds exactly this crawl's rows. If one load throws, the tables loaded
                // before it are already replaced.
                BulkReplace(azureConnStr, table.Key, table.Value);
            }

            // lic_dim_platform is a staging table too, bulk-replaced like the rest.
            BulkReplace(azureConnStr, "dbo.lic_dim_platform", staging.Platforms);

            // Activity is merged incrementally: the months from the watermark on are
            // replaced with the fresh counts, older months stay as they are.
            MergeActivityMonthly(azureConnStr, activityFromIndex, stampedAt);
            ReportPhaseDone();

            // 4. Run the transformation statements inside Azure SQL.
            AddToJobResult("Running transform in Azure SQL...");
            // Statements read the staging tables loaded just above. No phase is reported here; the
            // trend step below closes the phase that covers both.
            RunTransform(azureConnStr, stampedAt, cancellationToken);

            // 5. Build the monthly billing-OU / customer trend on top of the fact the
            // transform just wrote.
            var threshold = int.TryParse(parameters.GetParameterValue("ReactivationActivityThreshold"), out var t) ? t : 300;
            AddToJobResult($"Building monthly billing-OU / customer trend (reactivation threshold {threshold})...");
            // The trend builder gets a connection of its own, which is disposed as soon as Build
            // returns, plus the threshold and the shared timestamp.
            using (var trendConn = new SqlConnection(azureConnStr))
            {
                trendConn.Open();
                LicenseBillingTrend.Build(trendConn, threshold, stampedAt);
            }
            // Closes the phase that covers both the transform and the trend build.
            ReportPhaseDone();

            // 6. Optionally write a monthly snapshot of the per-license-key table.
            if (writeSnapshot)
            {
                AddToJobResult("Writing monthly snapshot...");
                // Copies the freshly transformed lic_fact_license_line into the snapshot table, so
                // this must follow RunTransform.
                WriteMonthlySnapshot(azureConnStr, stampedAt);
                ReportPhaseDone();
            }

            // Reads row counts from three staging keys, so the runner's Tables must contain
            // dbo.stg_billing_ou, dbo.stg_feature and dbo.stg_invoice for the run to finish.
            AddToJobResult($"Done — {staging.Tables["dbo.stg_billing_ou"].Rows.Count} organizational units, {staging.Tables["dbo.stg_feature"].Rows.Count} feature rows, {staging.Tables["dbo.stg_invoice"].Rows.Count} invoice rows synced to Azure SQL.");
        }

        /// <summary>
        /// Shapes the Azure database in order. It starts with an optional full drop, then drops
        /// stale tables that lack a newer column, then creates the LicenseBillingSchema staging and
        /// final tables. After that come create-if-missing statements for the snapshot, activity,
        /// trend and change tables and the manually kept override, exclude, origin, annotation and
        /// sub_ tables. lic_ou_override gets new columns by ALTER TABLE instead of a drop. Exclude
        /// and origin rows are deduplicated once, keeping one per platform and tenant (for
        /// excludes, the highest reason), before a unique index blocks new duplicates. The two
        /// views are re-created each run by CREATE OR ALTER.
        /// </summary>
        private void EnsureAzureSchema(string azureConnStr, bool dropAndRecreate)
        {
            // One connection serves every statement in this method, and each Execute is a separate
            // batch. A statement that throws stops the rest of the method.
            using var connection = new SqlConnection(azureConnStr);
            connection.Open();

            // A full drop removes the three tables built outside the schema lists, then every
            // final table, then every staging table. Each DROP is guarded by OBJECT_ID, so a table
            // that is already gone is skipped.
            if (dropAndRecreate)
            {
                // The change, trend and activity tables are not in the schema lists,
                // so they are dropped explicitly.
                Execute(connection, "IF OBJECT_ID('dbo.lic_fact_billing_ou_change', 'U') IS NOT NULL DROP TABLE dbo.lic_fact_billing_ou_change");
                Execute(connection, "IF OBJECT_ID('dbo.lic_fact_billing_ou_monthly', 'U') IS NOT NULL DROP TABLE dbo.lic_fact_billing_ou_monthly");
                Execute(connection, "IF OBJECT_ID('dbo.lic_activity_monthly', 'U') IS NOT NULL DROP TABLE dbo.lic_activity_monthly");
                foreach (var table in LicenseBillingSchema.FinalTables)
                {
                    var tableName = table.Table;
                    Execute(connection, $"IF OBJECT_ID('{tableName}', 'U') IS NOT NULL DROP TABLE {tableName}");
                }
                foreach (var table in LicenseBillingSchema.StagingTables)
                {
                    var tableName = table.Table;
                    Execute(connection, $"IF OBJECT_ID('{tableName}', 'U') IS NOT NULL DROP TABLE {tableName}");
                }
                AddToJobResult("Dropped all license-billing tables.");
            }

            // Forward-compat shims: an older staging/final table left behind by a previous
            // version of this sync can be missing columns a newer transform or consumer
            // expects (CREATE TABLE IF NOT EXISTS never adds columns to an already-existing
            // table). Drop it so it is recreated with the current definition.
            Execute(connection, @"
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
    DROP TABLE dbo.lic_fact_billing_evidence;");

            // Staging tables are created after the column checks above, so a table just dropped
            // for a missing column is created again in the same run.
            foreach (var table in LicenseBillingSchema.StagingTables)
            {
                Execute(connection, table.Sql);
            }
            // Final tables follow the staging ones, in LicenseBillingSchema's list order.
            foreach (var table in LicenseBillingSchema.FinalTables)
            {
                Execute(connection, table.Sql);
            }

            // This table is not among those dropped by name above, and WriteMonthlySnapshot
            // replaces only one month at a time, so earlier snapshot months accumulate here across
            // runs.
            Execute(connection, @"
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
)");

            // Monthly activity per tenant and OU, merged incrementally. The key makes a
            // re-read month a replace rather than a duplicate insert.
            Execute(connection, @"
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
)");

            // Monthly trend of active billing OUs and customers (+ new/churned vs the
            // prior month). No declared FKs.
            Execute(connection, @"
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
)");

            // Revenue is a company total that lives on the sentinel row of
            // lic_fact_billing_ou_monthly, so the old per-tenant revenue table is dropped.
            Execute(connection, "IF OBJECT_ID('dbo.lic_fact_revenue_monthly', 'U') IS NOT NULL DROP TABLE dbo.lic_fact_revenue_monthly");

            // Monthly added/closed billing OUs per tenant.
            Execute(connection, @"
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
)");

            // Manual per-OU overrides: holding and billing flags, plus agreed free admin
            // users, users and stock units on a billing OU.
            Execute(connection, @"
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
    ALTER TABLE dbo.lic_ou_override ADD extra_free_stock_ous INT NULL;");

            // Tenants excluded from the whole dataset (test tenants).
            // platform nullable/blank = tenant name only.
            Execute(connection, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_tenant_exclude' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_tenant_exclude (
    platform    VARCHAR(50)   NULL,
    tenant_name VARCHAR(255)  NOT NULL,
    reason      NVARCHAR(255) NULL
)");

            // Excluded jobs. KEEP these rows across syncs (like lic_tenant_exclude) —
            // they are the manual classification.
            Execute(connection, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_job_exclude' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_job_exclude (
    platform   VARCHAR(50)    NOT NULL,
    tenant     VARCHAR(255)   NOT NULL,
    job        NVARCHAR(500)  NOT NULL,   -- as stg_feature_detail.detail: 'Loaded settings file: X.ssd'
    note       NVARCHAR(255)  NULL
);");

            // Tenants that migrated from the old CB Retail system.
            Execute(connection, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_tenant_cb_origin' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_tenant_cb_origin (
    platform    VARCHAR(50)   NULL,
    tenant_name VARCHAR(255)  NOT NULL
)");

            // Notes on changed tenants. KEEP across syncs like lic_tenant_exclude.
            Execute(connection, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'lic_change_annotation' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.lic_change_annotation (
    platform    VARCHAR(50)    NOT NULL,
    tenant_name VARCHAR(255)   NOT NULL,
    kode        NVARCHAR(50)   NULL,
    note        NVARCHAR(1000) NULL,
    tenant_key  AS (platform + '|' + tenant_name) PERSISTED,
    CONSTRAINT PK_lic_change_annotation PRIMARY KEY (platform, tenant_name)
)");

            // Re-run guards: deduplicate the two manual lookup tables once, then enforce
            // uniqueness on them with a unique index.
            Execute(connection, @"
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
END;");

            // Sub-system: link table (tenant subscriptions → a billing OU + license key)
            // and the negotiation log. KEEP across syncs.
            Execute(connection, @"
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
)");

            // sub_baseline: the approved billable reference per billing OU and license key
            // that the actual amounts are compared with.
            Execute(connection, @"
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
)");

            // The identity id is the value held by proposal_id in sub_baseline, sub_note and
            // sub_audit_log; no foreign keys are declared. The status, decided, applied and mail
            // columns track each proposal after it is created.
            Execute(connection, @"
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
)");

            // Each entry records when, by whom and which action. proposal_id, platform and tenant
            // are nullable, so an entry need not concern a single proposal or tenant.
            Execute(connection, @"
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
)");

            // sub_note: free per-tenant/per-license-key notes, soft-deleted.
            Execute(connection, @"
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
)");
            // CVRs with subscription or invoice amounts that match no primary billing OU.
            Execute(connection, @"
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
) crawl;");

            // Month dimension over the months in the trend table.
            Execute(connection, @"
CREATE OR ALTER VIEW dbo.lic_dim_month AS
SELECT DISTINCT
    month_start,
    YEAR(month_start)  AS year_nr,
    MONTH(month_start) AS month_nr,
    FORMAT(month_start, 'MMM yyyy', 'da-DK') AS month_label
FROM dbo.lic_fact_billing_ou_monthly;");
        }

        // How far back the activity window reaches: the max (activity_year, month)
        // already mirrored, minus 3 months of re-read overlap. Falls back to
        // "2000-01-01" on drop&recreate or an empty table, so everything is re-read.
        private string ReadActivityWatermark(string azureConnStr, bool dropAndRecreate)
        {
            // Returns the fixed early fallback month without querying, because the table was just
            // dropped and recreated empty, so all activity has to be read again.
            if (dropAndRecreate)
            {
                return "2000-01-01";
            }
            using var connection = new SqlConnection(azureConnStr);
            connection.Open();
            // Encodes each month as year*12 + (month-1), so the latest stored month is a single
            // MAX over one integer; e.g. year Y, month 3 gives 12Y+2.
            using var command = new SqlCommand("SELECT MAX(activity_year * 12 + (activity_month - 1)) FROM dbo.lic_activity_monthly", connection);
            var result = command.ExecuteScalar();
            // An empty table makes MAX return NULL, which arrives as DBNull; the fallback then
            // re-reads all activity.
            if (result == null || result == System.DBNull.Value)
            {
                return "2000-01-01";
            }
            var watermark = System.Convert.ToInt32(result);
            // Stepping back three from the latest index L sets the start at L-3, so that month and
            // every month after it are read and replaced again. Math.Max keeps the index from
            // going negative.
            var fromIndex = System.Math.Max(0, watermark - 3);
            // Decodes the index: index/12 is the year and index%12+1 the month. For example,
            // 12(Y-1)+10 gives year Y-1, month 11, written with a four-digit year, a two-digit
            // month and day 01.
            return $"{fromIndex / 12:D4}-{fromIndex % 12 + 1:D2}-01";
        }

        // Replace exactly the months the sync owns (index >= from) and insert the fresh
        // counts; older months stay untouched.
        private static void MergeActivityMonthly(string azureConnStr, string activityFromDate, System.DateTimeOffset syncedAt)
        {
            // Parses the string built by ReadActivityWatermark back into the same month index. The
            // deleted range therefore starts exactly where the crawl began reading activity.
            var fromParsed = System.DateTime.ParseExact(activityFromDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var fromIndex = fromParsed.Year * 12 + (fromParsed.Month - 1);
            using var connection = new SqlConnection(azureConnStr);
            connection.Open();
            // Deletes every stored month at or after the watermark, including months newer than
            // anything crawled; months before it stay as they are.
            using (var delete = new SqlCommand("DELETE FROM dbo.lic_activity_monthly WHERE (activity_year * 12 + (activity_month - 1)) >= @fromM", connection))
            {
                delete.CommandTimeout = 300;
                delete.Parameters.AddWithValue("@fromM", fromIndex);
                delete.ExecuteNonQuery();
            }
            // Copies all of dbo.stg_activity_monthly, which BulkReplace loaded just before, and
            // stamps each row with this run's synced_at. Because of the primary key on platform,
            // tenant, OU, year and month, staging must hold only months from the watermark on, or
            // the insert meets an existing key and fails.
            using var insert = new SqlCommand(@"
INSERT INTO dbo.lic_activity_monthly (platform, tenant_name, organizational_unit_id, activity_year, activity_month, entry_count, synced_at)
SELECT platform, tenant_name, organizational_unit_id, activity_year, activity_month, entry_count, @synced_at
FROM dbo.stg_activity_monthly", connection);
            insert.CommandTimeout = 300;
            insert.Parameters.Add("@synced_at", System.Data.SqlDbType.DateTimeOffset).Value = syncedAt;
            insert.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs each labelled statement of LicenseBillingTransform.Statements in list order on one
        /// connection and logs the label after it succeeds. A statement that throws skips all the
        /// ones after it.
        /// </summary>
        private void RunTransform(string azureConnStr, System.DateTimeOffset syncedAt, System.Threading.CancellationToken ct)
        {
            using var connection = new SqlConnection(azureConnStr);
            connection.Open();

            foreach (var (label, sql) in LicenseBillingTransform.Statements)
            {
                // Checked before each statement, so a cancel stops between statements and leaves
                // the earlier ones applied.
                ct.ThrowIfCancellationRequested();
                using var command = new SqlCommand(sql, connection);
                // Allows up to 30 minutes per statement, far above the 120-second default used by
                // Execute.
                command.CommandTimeout = 1800;
                // Every statement gets @synced_at, so the rows it writes can carry this run's
                // stamp.
                command.Parameters.Add("@synced_at", System.Data.SqlDbType.DateTimeOffset).Value = syncedAt;
                command.ExecuteNonQuery();
                AddToJobResult($"  transform: {label} ok.");
            }
        }

        /// <summary>
        /// Copies the current lic_fact_license_line into the snapshot table under the first day of
        /// the stamp's month. That month's earlier snapshot is deleted first, so two runs in one
        /// month leave one copy.
        /// </summary>
        private static void WriteMonthlySnapshot(string azureConnStr, System.DateTimeOffset syncedAt)
        {
            using var connection = new SqlConnection(azureConnStr);
            connection.Open();

            // Idempotent: replaces the snapshot for the current month.
            const string snapshotSql = @"
DECLARE @m DATE = DATEFROMPARTS(DATEPART(YEAR, @synced_at), DATEPART(MONTH, @synced_at), 1);
DELETE FROM dbo.lic_fact_license_line_snapshot WHERE snapshot_month = @m;
INSERT INTO dbo.lic_fact_license_line_snapshot (snapshot_month, tenant_key, platform, tenant, organizational_unit_names,
    billing_ou_display_name, license_key, organizational_identifier, quantity, calculated_amount,
    invoice_identifier, invoiced_amount_wo_vat, synced_at)
SELECT @m, tenant_key, platform, tenant, organizational_unit_names, billing_ou_display_name, license_key,
    organizational_identifier, quantity, calculated_amount, invoice_identifier, invoiced_amount_wo_vat, synced_at
FROM dbo.lic_fact_license_line;";

            using var command = new SqlCommand(snapshotSql, connection);
            command.CommandTimeout = 600;
            // @m is derived from @synced_at: a stamp on day 17 of a month gives day 1 of that
            // month. The stamp comes from UtcNow, so this is the UTC month. The copied rows keep
            // the synced_at values they have in lic_fact_license_line.
            command.Parameters.Add("@synced_at", System.Data.SqlDbType.DateTimeOffset).Value = syncedAt;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Replaces a table's whole content with the DataTable's rows by truncating it and then
        /// running one SqlBulkCopy, on a connection of its own.
        /// </summary>
        private static void BulkReplace(string azureConnStr, string tableName, DataTable data)
        {
            using var connection = new SqlConnection(azureConnStr);
            connection.Open();

            // The target must already exist under exactly this name, as EnsureAzureSchema provides
            // for the staging keys; TRUNCATE fails on a missing table.
            Execute(connection, "TRUNCATE TABLE " + tableName);

            using var bulk = new SqlBulkCopy(connection);
            bulk.DestinationTableName = tableName;
            bulk.BulkCopyTimeout = 300;

            // Columns are mapped by name, so the DataTable's column order need not match the
            // table, but each of its columns must exist in the target. Target columns without a
            // DataTable counterpart get no value from the copy.
            foreach (DataColumn column in data.Columns)
            {
                bulk.ColumnMappings.Add(column.ColumnName, column.ColumnName);
            }

            try
            {
                bulk.WriteToServer(data);
            }
            catch (System.Exception ex) when (ex is SqlException || ex is System.InvalidOperationException)
            {
                // Adds the table name so the job log shows which load failed; the original
                // exception stays as InnerException. The truncate has already run at this point.
                throw new System.InvalidOperationException($"Loading {tableName} failed: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Finds a tenant's schema name by domain in the platform's Tenants table, ignoring
        /// soft-deleted rows. The platform becomes part of the bracketed database name, so any ']'
        /// in it is doubled to stay inside the brackets. The domain is passed as a parameter.
        /// </summary>
        private static string ResolveTenantSchema(string saperaConnStr, string platform, string domain)
        {
            // Cross-database query to find a tenant's schema by its domain.
            var sql = $"SELECT SchemaName FROM [Qualara#{platform.Replace("]", "]]")}#master#ApplicationBuilder].dbo.Tenants WHERE DomainName = @domain AND Deleted_At IS NULL";
            using var connection = new SqlConnection(saperaConnStr);
            connection.Open();
            using var command = new SqlCommand(sql, connection);
            command.CommandTimeout = 60;
            command.Parameters.AddWithValue("@domain", domain);
            var value = command.ExecuteScalar();
            // ExecuteScalar gives the first column of the first row, or null when no row matches.
            // Both null and DBNull become an empty string, which ProcessInternal treats as not
            // found.
            return value != null && value != System.DBNull.Value ? value.ToString() ?? "" : "";
        }

        /// <summary>
        /// Blank means null, empty or whitespace only; e.g. "  " gives the default.
        /// </summary>
        private static string Coalesce(string value, string defaultValue)
        {
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        private static IReadOnlyList<string> ParsePlatforms(string raw)
        {
            // A blank setting falls back to the same four platforms as the parameter default.
            if (string.IsNullOrWhiteSpace(raw))
            {
                return new[] { "Prod02", "Prod03", "Prod05", "Prod06" };
            }

            // Entries are trimmed and empty ones dropped, e.g. " Prod02, ,Prod03" gives [Prod02,
            // Prod03]. Case is kept and duplicates are not removed.
            return raw.Split(',').Select(p => p.Trim()).Where(p => !string.IsNullOrWhiteSpace(p)).ToList();
        }

        // "SkipCheckFor" = comma-separated Platform=Tenant pairs, e.g.
        // "Prod05=tenant1,Prod02=demo".
        private static List<(string platform, string tenant)> ParseSkipList(string raw)
        {
            // An empty list, not null, comes back for a blank setting, so callers can always check
            // Count.
            var list = new List<(string platform, string tenant)>();
            if (string.IsNullOrWhiteSpace(raw))
            {
                return list;
            }

            foreach (var pair in raw.Split(','))
            {
                var parts = pair.Trim().Split('=');
                // Only exactly one '=' with both sides non-blank is accepted; "a=b=c", "=demo" and
                // "prod05" are all dropped without an error.
                if (parts.Length == 2 && !string.IsNullOrWhiteSpace(parts[0]) && !string.IsNullOrWhiteSpace(parts[1]))
                {
                    // Both sides are trimmed and lower-cased, e.g. " Prod05 = Demo " becomes
                    // (prod05, demo).
                    list.Add((parts[0].Trim().ToLowerInvariant(), parts[1].Trim().ToLowerInvariant()));
                }
            }
            return list;
        }

        /// <summary>
        /// Overwrites synced_at on every row in place. An empty table is left untouched, and the
        /// table must have a synced_at column.
        /// </summary>
        private static void StampSyncedAt(DataTable table, System.DateTimeOffset syncedAt)
        {
            foreach (DataRow row in table.Rows)
            {
                row["synced_at"] = syncedAt;
            }
        }

        /// <summary>
        /// Runs one batch that returns no rows on the caller's open connection. The 120-second
        /// default suits the DDL above; the longer steps build their own SqlCommand with a larger
        /// timeout.
        /// </summary>
        private static void Execute(SqlConnection conn, string sql, int timeoutSeconds = 120)
        {
            using var command = new SqlCommand(sql, conn);
            command.CommandTimeout = timeoutSeconds;
            command.ExecuteNonQuery();
        }
    }
}
