/*
 * Collects license-billing source rows into in-memory DataTables keyed by staging-table name. Run
 * first builds every staging table from the column map at the bottom. It then walks the platforms
 * in order, listing tenant schemas through GetTenants and filtering them with ShouldSkip and the
 * demo flag. Each per-tenant template, with its tokens replaced, goes to RunCrawl on one
 * connection per platform. RunCrawl copies only the result columns the target table also declares,
 * converting values through Coerce and stamping platform, tenant and schema where those columns
 * exist. After all platforms, the reference templates run once against a single reference
 * database, and cancellation is checked between platforms, tenants and reference crawls.
 */
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.InternalLicenseBillingAction;

/// <summary>
/// Runs the collect-phase crawls against the source databases and lands every row into the
/// data-warehouse staging tables (plus this-sync metadata: platforms and tenants).
///
/// For each platform it reads the tenants from Qualara#&lt;platform&gt;#master#Accounting
/// (TenantDatabaseSettingsEntities), then runs the per-tenant crawls for every tenant that is
/// neither skipped nor a demo. Finally runs the reference-schema crawls on
/// Qualara#&lt;reference platform&gt;#master#Pos.
/// </summary>
internal class LicenseBillingRunner
{
    /// <summary>
    /// Base connection string; each catalog-specific connection is derived from it by replacing
    /// only InitialCatalog, so server and credentials stay the same for every database opened.
    /// </summary>
    private readonly string _sourceConnectionString;
    /// <summary>
    /// Processed in list order; a platform's index in this list also drives the progress fraction
    /// reported during crawls.
    /// </summary>
    private readonly IReadOnlyList<string> _platforms;
    /// <summary>
    /// Entries are matched by ShouldSkip with ordinal equality against lowercased values, so only
    /// lowercase entries can ever match.
    /// </summary>
    private readonly IReadOnlyList<(string Platform, string TenantName)> _skipList;
    /// <summary>
    /// Names the platform whose reference database hosts the reference crawls; it also replaces the
    /// platform tokens in those templates.
    /// </summary>
    private readonly string _referencePlatform;
    /// <summary>
    /// Replaces the literal Tenant_103 token in reference templates.
    /// </summary>
    private readonly string _referenceSchema;
    private readonly Action<string> _log;
    /// <summary>
    /// Optional; receives a fraction of the crawl phase, greater than 0 and at most 1, computed per
    /// tenant in Run.
    /// </summary>
    private readonly Action<double>? _reportCrawlProgress;
    /// <summary>
    /// Inserted as text in place of the _ACT_FROM_ token in per-tenant templates, without parsing
    /// or validation.
    /// </summary>
    private readonly string _activityFromDate;

    /// <summary>
    /// Only stores its arguments; nothing is validated or opened until Run is called.
    /// </summary>
    public LicenseBillingRunner(
        string sourceConnectionString,
        IReadOnlyList<string> platforms,
        IReadOnlyList<(string Platform, string TenantName)> skipList,
        string referencePlatform,
        string referenceSchema,
        Action<string> log,
        Action<double>? reportCrawlProgress = null,
        string activityFromDate = "2000-01-01")
    {
        _activityFromDate = activityFromDate;
        _sourceConnectionString = sourceConnectionString;
        _platforms = platforms;
        _skipList = skipList;
        _referencePlatform = referencePlatform;
        _referenceSchema = referenceSchema;
        _log = log;
        _reportCrawlProgress = reportCrawlProgress;
    }

    /// <summary>
    /// Returns the staging object once every platform and the reference crawls have been attempted;
    /// a cancelled token throws OperationCanceledException at the next check, and the partly filled
    /// staging is never returned.
    /// </summary>
    public LicenseBillingStaging Run(CancellationToken ct)
    {
        var staging = new LicenseBillingStaging();
        // Every staging table is created up front, so each crawl's StagingTable lookup and the
        // running-totals log find their table even when no rows arrive.
        foreach (var table in _stagingColumns.Keys)
            staging.Tables[table] = BuildStagingTable(table);

        // Filtered once outside the loops; the same per-tenant template list is reused for every
        // tenant of every platform.
        var tenantCrawlTemplates = LicenseBillingCrawlTemplates.All.Where(c => c.Scope == CrawlScope.PerTenant).ToList();

        // An indexed loop because pi feeds the progress fraction below.
        for (var pi = 0; pi < _platforms.Count; pi++)
        {
            var platform = _platforms[pi];
            ct.ThrowIfCancellationRequested();
            var accountingCatalog = "Qualara#" + platform + "#master#Accounting";
            // Only InitialCatalog changes; the platform's accounting database serves both the
            // tenant query and every per-tenant crawl.
            var accountingConnectionString = new SqlConnectionStringBuilder(_sourceConnectionString) { InitialCatalog = accountingCatalog }.ConnectionString;

            List<TenantInfo> tenants;
            try
            {
                // This first connection is disposed when the try block ends, right after the
                // tenant list is read.
                using var accountingConnection = new SqlConnection(accountingConnectionString);
                accountingConnection.Open();
                tenants = GetTenants(platform, accountingConnection);
            }
            catch (SqlException ex)
            {
                // A SqlException from opening the connection or from GetTenants' fallback query
                // skips the whole platform, leaving no platform row and no progress report for it.
                _log($"{platform}: cannot connect — {ex.Message}");
                continue;
            }

            // An empty list also skips the platform without a platform row; this happens when no
            // schema matches the Tenant_ pattern.
            if (tenants.Count == 0)
            {
                _log($"{platform}: no tenants found (platform may not exist on this server) — skipping.");
                continue;
            }

            _log($"{platform}: {tenants.Count} tenant(s) found.");
            // The platform is recorded lowercased, with synced_at left null, and only once at
            // least one tenant schema exists.
            staging.Platforms.Rows.Add(platform.ToLowerInvariant(), DBNull.Value);

            // A second connection to the same accounting database carries all crawls of this
            // platform and is disposed at the end of each loop iteration; an exception from Open
            // here is not caught and leaves Run.
            using var tenantConnection = new SqlConnection(accountingConnectionString);
            tenantConnection.Open();

            var tenantIndex = 0;
            foreach (var tenant in tenants)
            {
                ct.ThrowIfCancellationRequested();
                // Incremented before the progress report so the fraction counts the current tenant
                // as done: with 2 platforms and 4 tenants, the third tenant of the second platform
                // (pi 1) reports (1 + 3/4) / 2 = 0.875. Skipped and demo tenants advance it too,
                // since the report comes before those checks.
                tenantIndex++;
                // Per-tenant progress within the crawl phase so the bar moves during the
                // per-tenant crawls, not only between platforms.
                _reportCrawlProgress?.Invoke((pi + (double)tenantIndex / tenants.Count) / _platforms.Count);
                // The label gives the 1-based position within this platform, e.g. [p1 3/4], and
                // prefixes each log line and crawl error for this tenant.
                var tenantLabel = $"[{platform} {tenantIndex}/{tenants.Count}]";
                // Skip-listed tenants get no tenant row at all, unlike demo tenants below.
                if (ShouldSkip(platform, tenant.TenantName, tenant.SchemaName))
                {
                    _log($"  {tenantLabel} {tenant.TenantName}: skipped (SkipCheckFor).");
                    continue;
                }

                // Positional values are tenant, lowercased platform, schema, demo flag,
                // is_template false and null synced_at; demo tenants are recorded here even though
                // they are not crawled.
                staging.Tenants.Rows.Add(tenant.TenantName, platform.ToLowerInvariant(), tenant.SchemaName, tenant.IsDemo, false, DBNull.Value);

                if (tenant.IsDemo)
                {
                    _log($"  {tenantLabel} {tenant.TenantName}: demo — skipped.");
                    continue;
                }

                _log($"  {tenantLabel} {tenant.TenantName}: crawling...");
                foreach (var template in tenantCrawlTemplates)
                {
                    // Platform tokens are replaced first, then _s_ with the schema, _t_ with the
                    // tenant name and _ACT_FROM_ with the activity start date; each Replace is
                    // ordinal and replaces every occurrence.
                    var sql = ApplyPlatform(template.Sql, platform)
                        .Replace("_s_", tenant.SchemaName)
                        .Replace("_t_", tenant.TenantName)
                        .Replace("_ACT_FROM_", _activityFromDate);
                    // Rows get the lowercased platform, tenant name and schema injected into
                    // whichever of those columns the target has; crawl failures are handled inside
                    // RunCrawl, so the loop moves on to the next template.
                    RunCrawl(tenantConnection, template, sql, staging.Tables[template.StagingTable], platform.ToLowerInvariant(), tenant.TenantName, tenant.SchemaName, $"{tenantLabel} {tenant.SchemaName} ({tenant.TenantName})");
                }
            }

            // Counts are cumulative over all platforms so far, because the staging tables are
            // shared by the whole run.
            _log($"{platform}: done — running totals: {staging.Tables["dbo.stg_billing_ou"].Rows.Count} billing-OU rows, {staging.Tables["dbo.stg_user"].Rows.Count} users, {staging.Tables["dbo.stg_feature"].Rows.Count} feature rows.");
        }

        // Checked again so that a cancellation during the last platform stops the run before the
        // reference database is opened.
        ct.ThrowIfCancellationRequested();
        RunReferenceCrawls(staging, ct);
        return staging;
    }

    private void RunReferenceCrawls(LicenseBillingStaging staging, CancellationToken ct)
    {
        // Reference templates run once per Run, not per platform or tenant.
        var referenceCrawls = LicenseBillingCrawlTemplates.All.Where(c => c.Scope == CrawlScope.Reference).ToList();
        var referenceDb = "Qualara#" + _referencePlatform + "#master#Pos";
        var referenceConnectionString = new SqlConnectionStringBuilder(_sourceConnectionString) { InitialCatalog = referenceDb }.ConnectionString;

        // Declared before the try so that a failed Open still disposes the connection when the
        // method returns.
        using var connection = new SqlConnection(referenceConnectionString);
        try
        {
            connection.Open();
        }
        catch (SqlException ex)
        {
            // An unreachable reference database only logs and returns; the per-tenant rows already
            // staged are kept and Run still returns them.
            _log($"Reference ({_referencePlatform}/{_referenceSchema}): cannot connect — {ex.Message}");
            return;
        }

        _log($"Reference: {_referencePlatform}/{_referenceSchema} — {referenceCrawls.Count} crawl(s).");
        foreach (var crawl in referenceCrawls)
        {
            ct.ThrowIfCancellationRequested();
            _log($"  reference: {crawl.Name}...");
            // Platform tokens become the reference platform and the literal Tenant_103 becomes the
            // configured reference schema; the _s_, _t_ and _ACT_FROM_ tokens are not replaced
            // here.
            var sql = ApplyPlatform(crawl.Sql, _referencePlatform).Replace("Tenant_103", _referenceSchema);
            // All three inject values are null, so reference rows carry no platform, tenant or
            // schema; RunCrawl also ignores those columns in the query result, so they stay null
            // if the target has them.
            RunCrawl(connection, crawl, sql, staging.Tables[crawl.StagingTable], injectPlatform: null, injectTenant: null, injectSchema: null, $"reference:{crawl.Name}");
            // The count is the table's total, so it includes rows from any earlier crawl that
            // targets the same table.
            _log($"  reference: {crawl.Name} — {staging.Tables[crawl.StagingTable].Rows.Count} rows.");
        }
    }

    /// <summary>
    /// Replaces the prod tokens in a crawl template with the run's platform.
    /// </summary>
    private static string ApplyPlatform(string sql, string platform) =>
        sql.Replace("Prod02", platform).Replace("Prod03", platform).Replace("Prod05", platform).Replace("Prod06", platform);

    /// <summary>
    /// Appends one DataRow to target per result row, filling only the target columns the query also
    /// returns (names compared ignoring case) and leaving the rest null. SqlExceptions end here and
    /// never reach the caller; other exceptions, such as a failed conversion in Coerce, propagate.
    /// </summary>
    private void RunCrawl(SqlConnection conn, CrawlDefinition crawl, string sql, DataTable target, string? injectPlatform, string? injectTenant, string? injectSchema, string label)
    {
        try
        {
            // Allows 600 seconds per crawl; the tenant query in GetTenants allows 60.
            using var command = new SqlCommand(sql, conn) { CommandTimeout = 600 };
            using var reader = command.ExecuteReader();

            // Built from the first result set only; without NextResult, later result sets of a
            // multi-statement crawl are never read.
            var readerColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (var i = 0; i < reader.FieldCount; i++)
                readerColumns.Add(reader.GetName(i));

            while (reader.Read())
            {
                var row = target.NewRow();
                // Each inject value is written only when it is non-null and the target declares
                // that column, so tables such as dbo.stg_price receive none.
                if (injectPlatform is not null && target.Columns.Contains("platform"))
                    row["platform"] = injectPlatform;
                if (injectTenant is not null && target.Columns.Contains("tenant_name"))
                    row["tenant_name"] = injectTenant;
                if (injectSchema is not null && target.Columns.Contains("schema_name"))
                    row["schema_name"] = injectSchema;

                foreach (DataColumn column in target.Columns)
                {
                    // Injected columns win over columns returned by the query.
                    if (column.ColumnName is "platform" or "tenant_name" or "schema_name")
                        continue;
                    // Target columns absent from the result are skipped and stay DBNull, while
                    // result columns the target does not declare are ignored.
                    if (!readerColumns.Contains(column.ColumnName))
                        continue;
                    var value = reader[column.ColumnName];
                    row[column] = Coerce(value, column.DataType);
                }
                // Added only after every column is set, so a throw mid-row leaves that row out
                // while earlier rows remain in target.
                target.Rows.Add(row);
            }
        }
        catch (SqlException ex)
        {
            // Error 208 is SQL Server's invalid object name; for crawls marked
            // TolerateMissingObject a missing table or view ends the crawl silently, keeping any
            // rows already added. Every other SqlException is logged with the label and swallowed.
            if (ex.Number == 208 && crawl.TolerateMissingObject)
                return;
            _log($"  {label} [{crawl.Name}]: ERROR — {ex.Message}");
        }
    }

    /// <summary>
    /// Maps null and DBNull to DBNull and converts to bool, int or decimal through Convert only
    /// when the value is not already that type: a tinyint 1 becomes true, a bigint 42 becomes 42,
    /// and a double 2.5 becomes 2 because Convert.ToInt32 rounds half to even. Values beyond int
    /// range throw OverflowException. Other target types, such as string or DateTime, receive the
    /// value unchanged.
    /// </summary>
    private static object Coerce(object? value, Type targetType)
    {
        if (value is null || value == DBNull.Value)
            return DBNull.Value;
        if (targetType == typeof(bool) && value is not bool)
            return Convert.ToBoolean(value);
        if (targetType == typeof(int) && value is not int)
            return Convert.ToInt32(value);
        if (targetType == typeof(decimal) && value is not decimal)
            return Convert.ToDecimal(value);
        return value;
    }

    /// <summary>
    /// Lists tenant schemas in the database reached by conn, ordered by schema name, taking the
    /// tenant name and demo flag from joined tables when available. Any SqlException from the
    /// joined query switches to a schema-only list; an exception from that fallback reaches Run.
    /// </summary>
    private List<TenantInfo> GetTenants(string platform, SqlConnection conn)
    {
        // Wraps the database name in brackets and doubles any closing bracket, so the whole name
        // stays one quoted identifier when formatted into {0} below.
        var appBuilderDb = "[" + ("Qualara#" + platform + "#master#ApplicationBuilder").Replace("]", "]]") + "]";
        // A composite format string where {0} is the bracketed database name. LIKE 'Tenant[_]%'
        // matches a literal underscore rather than any single character. The LEFT JOINs keep
        // schemas that have no match, and ISNULL then falls back to the schema name and to
        // not-demo.
        const string columns = """
                               SELECT s.name AS schema_name,
                                      ISNULL(tds.TenantDomainName, s.name) AS tenant,
                                      ISNULL(t.IsDemo, 0) AS is_demo
                               FROM sys.schemas s
                               LEFT JOIN dbo.TenantDatabaseSettingsEntities tds ON tds.SchemaName = s.name
                               LEFT JOIN {0}.dbo.Tenants t ON t.SchemaName = s.name
                               WHERE s.name LIKE 'Tenant[_]%'
                               ORDER BY s.name
                               """;

        List<TenantInfo> tenants = [];
        try
        {
            using var command = new SqlCommand(string.Format(columns, appBuilderDb), conn) { CommandTimeout = 60 };
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                tenants.Add(new TenantInfo(
                    SchemaName: reader.GetString(0),
                    TenantName: reader.GetString(1),
                    IsDemo: reader.GetBoolean(2)));
            }
        }
        catch (SqlException)
        {
            // TenantDatabaseSettingsEntities or the ApplicationBuilder tenants table missing —
            // fall back to schema names only.
            tenants.Clear();
            // The first query's command and reader are already disposed when the catch runs, so a
            // new reader can open on the same connection.
            using var command = new SqlCommand("SELECT name FROM sys.schemas WHERE name LIKE 'Tenant[_]%' ORDER BY name", conn) { CommandTimeout = 60 };
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var schema = reader.GetString(0);
                // Without the settings data, the schema name is used as the tenant name and every
                // tenant counts as non-demo.
                tenants.Add(new TenantInfo(schema, schema, false));
            }
        }

        return tenants;
    }

    /// <summary>
    /// Returns true when a skip-list entry has this platform and names either the tenant or the
    /// schema. Inputs are lowercased but entries are compared as they are, so entry (p1, tenant_7)
    /// matches schema Tenant_7 on platform P1, while an entry (P1, …) never matches.
    /// </summary>
    private bool ShouldSkip(string platform, string tenantName, string schemaName)
    {
        var platformLower = platform.ToLowerInvariant();
        var tenantLower = tenantName.ToLowerInvariant();
        var schemaLower = schemaName.ToLowerInvariant();
        return _skipList.Any(s => s.Platform == platformLower && (s.TenantName == tenantLower || s.TenantName == schemaLower));
    }

    /// <summary>
    /// Builds an unnamed table with tableName's columns in declared order; an unknown name throws
    /// KeyNotFoundException.
    /// </summary>
    private static DataTable BuildStagingTable(string tableName)
    {
        var table = new DataTable();
        foreach (var (column, type) in _stagingColumns[tableName])
            table.Columns.Add(column, type);
        return table;
    }

    /// <summary>Column layout of the this-sync metadata tables.</summary>
    internal static DataTable BuildPlatformsTable() =>
        new() { Columns = { { "platform", typeof(string) }, { "synced_at", typeof(DateTimeOffset) } } };

    /// <summary>
    /// Columns are in the order tenant, platform, schema_name, is_demo, is_template, synced_at, the
    /// same order as the six positional values Run adds to staging.Tenants.
    /// </summary>
    internal static DataTable BuildTenantsTable() =>
        new()
        {
            Columns =
            {
                { "tenant", typeof(string) },
                { "platform", typeof(string) },
                { "schema_name", typeof(string) },
                { "is_demo", typeof(bool) },
                { "is_template", typeof(bool) },
                { "synced_at", typeof(DateTimeOffset) }
            }
        };

    /// <summary>
    /// Run creates one DataTable per key. RunCrawl copies by name, so a crawl's column aliases must
    /// match these names for values to land, and each type chooses Coerce's conversion. The
    /// platform, tenant_name and schema_name columns are filled only from injected values, never
    /// from the query.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, (string Column, Type Type)[]> _stagingColumns =
        new Dictionary<string, (string, Type)[]>
        {
            // Also carries schema_name, so per-tenant rows here record the schema; Run's
            // running-totals log reads this table, dbo.stg_user and dbo.stg_feature by name.
            ["dbo.stg_billing_ou"] =
            [
                ("platform", typeof(string)),
                ("schema_name", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("organizational_unit_display_name", typeof(string)),
                ("organizational_identifier", typeof(string)),
                ("billing_organizational_identifier", typeof(string)),
                ("qualara_customer_number", typeof(string)),
                ("is_stock_ou", typeof(bool)),
                ("is_webshop_ou", typeof(bool)),
                ("is_holding_ou", typeof(bool)),
                ("is_billing_ou", typeof(bool)),
                ("is_primary_billing_ou", typeof(bool)),
                ("is_active", typeof(bool)),
                ("is_disabled", typeof(bool)),
                ("yearly_financial_entries_count", typeof(int)),
                ("address_seen_order", typeof(int)),
                ("business_address", typeof(string)),
                ("billing_ou_id", typeof(int)),
                ("billing_ou_display_name", typeof(string)),
                ("has_stock_activity", typeof(bool)),
                ("ancestor_ids", typeof(string))
            ],
            ["dbo.stg_user"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("user_name", typeof(string)),
                ("first_logged_in_at", typeof(DateTimeOffset)),
                ("last_sale_at", typeof(DateTimeOffset)),
                ("last_activity", typeof(string))
            ],
            ["dbo.stg_adm_user"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("user_name", typeof(string)),
                ("activity", typeof(string)),
                ("activity_count", typeof(int))
            ],
            ["dbo.stg_adv_salesorder"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("enabled", typeof(int)),
                ("reason", typeof(string)),
                ("reason_count", typeof(int)),
                ("user_name", typeof(string))
            ],
            ["dbo.stg_feature"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("feature", typeof(string)),
                ("count", typeof(int))
            ],
            ["dbo.stg_feature_detail"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("feature", typeof(string)),
                ("detail", typeof(string))
            ],
            ["dbo.stg_price"] =
            [
                ("license_key", typeof(string)),
                ("monthly_price_ex_vat", typeof(decimal))
            ],
            ["dbo.stg_invoice"] =
            [
                ("organizational_identifier", typeof(string)),
                ("license_key", typeof(string)),
                ("invoice_identifier", typeof(string)),
                ("identifier", typeof(string)),
                ("invoiced_amount_wo_vat", typeof(decimal))
            ],
            ["dbo.stg_next_subscription"] =
            [
                ("organizational_identifier", typeof(string)),
                ("product_identifier", typeof(string)),
                ("quantity", typeof(decimal)),
                ("effective_quantity", typeof(decimal)),
                ("monthly_amount_ex_vat", typeof(decimal)),
                ("monthly_amount_ex_vat_wo_discount", typeof(decimal)),
                ("discount_amount", typeof(decimal))
            ],
            ["dbo.stg_cr_subscription_line"] =
            [
                ("customer_subscription_id", typeof(int)),
                ("actor_id", typeof(int)),
                ("customer_number", typeof(string)),
                ("customer_name", typeof(string)),
                ("customer_email", typeof(string)),
                ("organizational_identifier", typeof(string)),
                ("debtor_category", typeof(string)),
                ("subject", typeof(string)),
                ("template_id", typeof(int)),
                ("template_name", typeof(string)),
                ("period_kind", typeof(int)),
                ("months_per_period", typeof(int)),
                ("is_template_paused", typeof(bool)),
                ("start_period", typeof(DateTime)),
                ("end_at", typeof(DateTime)),
                ("last_run_at", typeof(DateTime)),
                ("next_run_at", typeof(DateTime)),
                ("is_active", typeof(bool)),
                ("discount_amount", typeof(decimal)),
                ("discount_percent", typeof(decimal)),
                ("discount_fixed_price", typeof(decimal)),
                ("factor_price", typeof(decimal)),
                ("factor_quantity", typeof(decimal)),
                ("item_id", typeof(int)),
                ("item_order", typeof(int)),
                ("product_id", typeof(int)),
                ("product_identifier", typeof(string)),
                ("item_display_name", typeof(string)),
                ("item_quantity", typeof(decimal)),
                ("effective_quantity", typeof(decimal)),
                ("list_unit_price_incl_vat", typeof(decimal)),
                ("unit_price_incl_vat", typeof(decimal)),
                ("list_line_amount_incl_vat", typeof(decimal)),
                ("line_amount_incl_vat", typeof(decimal)),
                ("line_amount_after_discount_incl_vat", typeof(decimal)),
                ("monthly_list_amount_ex_vat", typeof(decimal)),
                ("monthly_amount_ex_vat_wo_discount", typeof(decimal)),
                ("monthly_amount_ex_vat", typeof(decimal))
            ],
            ["dbo.stg_cr_last_invoice_line"] =
            [
                ("invoice_id", typeof(int)),
                ("invoice_identifier", typeof(string)),
                ("invoice_date", typeof(DateTime)),
                ("actor_id", typeof(int)),
                ("item_order", typeof(int)),
                ("item_text", typeof(string)),
                ("product_identifier", typeof(string)),
                ("quantity", typeof(decimal)),
                ("amount_wo_vat", typeof(decimal))
            ],
            ["dbo.stg_cr_subscription_invoice"] =
            [
                ("customer_subscription_id", typeof(int)),
                ("actor_id", typeof(int)),
                ("months_per_period", typeof(int)),
                ("invoice_id", typeof(int)),
                ("invoice_identifier", typeof(string)),
                ("invoice_date", typeof(DateTime)),
                ("invoice_amount_wo_vat", typeof(decimal)),
                ("covered_months", typeof(int))
            ],
            ["dbo.stg_cr_subscription_invoice_item"] =
            [
                ("customer_subscription_id", typeof(int)),
                ("invoice_id", typeof(int)),
                ("product_identifier", typeof(string)),
                ("amount_wo_vat", typeof(decimal))
            ],
            ["dbo.stg_cr_billwerk_line"] =
            [
                ("organizational_unit_id", typeof(int)),
                ("product_id", typeof(int)),
                ("product_identifier", typeof(string)),
                ("product_kind", typeof(int)),
                ("is_custom_display_name_allowed", typeof(bool)),
                ("is_user_defined_price_allowed", typeof(bool)),
                ("is_price_change_allowed", typeof(bool)),
                ("is_fractional_quantity_allowed", typeof(bool)),
                ("should_be_booked_standalone", typeof(bool)),
                ("is_financial_account_change_allowed", typeof(bool)),
                ("is_product_instance_required", typeof(bool)),
                ("sale_financial_account_number", typeof(int)),
                ("discount_account_number", typeof(int)),
                ("vat_rate", typeof(decimal)),
                ("vat_account_number", typeof(int)),
                ("used_vat_rate", typeof(decimal)),
                ("used_vat_financial_account_number", typeof(int))
            ],
            ["dbo.stg_cr_sms_line"] =
            [
                ("organizational_unit_id", typeof(int)),
                ("product_id", typeof(int)),
                ("product_identifier", typeof(string)),
                ("product_kind", typeof(int)),
                ("is_custom_display_name_allowed", typeof(bool)),
                ("is_user_defined_price_allowed", typeof(bool)),
                ("is_price_change_allowed", typeof(bool)),
                ("is_fractional_quantity_allowed", typeof(bool)),
                ("should_be_booked_standalone", typeof(bool)),
                ("is_financial_account_change_allowed", typeof(bool)),
                ("is_product_instance_required", typeof(bool)),
                ("sale_financial_account_number", typeof(int)),
                ("discount_account_number", typeof(int)),
                ("vat_rate", typeof(decimal)),
                ("vat_account_number", typeof(int)),
                ("used_vat_rate", typeof(decimal)),
                ("used_vat_financial_account_number", typeof(int)),
                ("unit_price_wo_vat", typeof(decimal))
            ],
            ["dbo.stg_sms_usage"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("period_start", typeof(DateTime)),
                ("organizational_unit_id", typeof(int)),
                ("sms_count", typeof(int)),
                ("sms_parts", typeof(int))
            ],
            ["dbo.stg_billwerk_usage"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("period_start", typeof(DateTime)),
                ("invoice_sum_wo_vat", typeof(decimal)),
                ("invoice_count", typeof(int))
            ],
            ["dbo.stg_cr_customer"] =
            [
                ("organizational_identifier", typeof(string)),
                ("customer_id", typeof(int)),
                ("ou_id", typeof(int)),
                ("customer_number", typeof(string)),
                ("customer_name", typeof(string))
            ],
            ["dbo.stg_cr_actor_field"] =
            [
                ("actor_id", typeof(int)),
                ("field_system_name", typeof(string)),
                ("string_value", typeof(string))
            ],
            ["dbo.stg_activity_monthly"] =
            [
                ("platform", typeof(string)),
                ("tenant_name", typeof(string)),
                ("organizational_unit_id", typeof(int)),
                ("activity_year", typeof(int)),
                ("activity_month", typeof(int)),
                ("entry_count", typeof(int))
            ],
            ["dbo.stg_revenue_monthly"] =
            [
                ("revenue_year", typeof(int)),
                ("revenue_month", typeof(int)),
                ("invoiced_amount_wo_vat", typeof(decimal))
            ]
        };
}
