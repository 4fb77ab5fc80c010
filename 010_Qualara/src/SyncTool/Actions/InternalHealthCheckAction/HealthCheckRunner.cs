/*
 * Walks a list of platforms, lists each platform's tenant schemas from its accounting database,
 * and runs a set of SQL check templates against each eligible tenant, gathering everything into
 * three DataTables. Run drives the loop: GetTenants lists tenants from a catalog join, falling
 * back to schema names alone; ShouldSkip filters by the skip list; RunChecksForTenant opens its
 * own connection, probes recent activity, substitutes thresholds and placeholders into each
 * template, and turns result rows into findings through AddFinding. The Build*Table methods fix
 * the column order that the positional Rows.Add calls and ImportRow depend on. SQL failures are
 * logged or reported and the run moves on, and cancellation is checked before each platform and
 * each tenant.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.InternalHealthCheckAction;

/// <summary>
/// Crawls every tenant under each SQL Server platform and runs the health-check queries tenant by tenant.
/// Every tenant is recorded; demo and template tenants, tenants on the skip list and tenants without recent
/// activity are not checked.
/// </summary>
internal class HealthCheckRunner
{
    /// <summary>
    /// Base connection string; each connection built from it keeps its settings and only swaps the
    /// initial catalog to the platform's accounting database.
    /// </summary>
    private readonly string _sourceConnectionString;
    private readonly IReadOnlyList<string> _platforms;
    /// <summary>
    /// Entries are compared against lowercased platform, tenant and schema names, so they must
    /// already be lowercase to ever match.
    /// </summary>
    private readonly IReadOnlyList<(string PlatformLower, string NameLower)> _skipList;
    /// <summary>
    /// Thresholds are kept as strings because they are pasted verbatim into the SQL text in place
    /// of the __FREEPCT__, __DIFFPCT__ and similar placeholders, not sent as parameters.
    /// </summary>
    private readonly string _numberSeriesFreePct;
    private readonly string _stockVsAccountingDiffPct;
    /// <summary>
    /// Maps lowercase "platform|tenant" or "platform|schema" to a comma-separated list of account
    /// numbers that replaces the default Inventory account-group query.
    /// </summary>
    private readonly IReadOnlyDictionary<string, string> _stockAccountsOverride;
    private readonly string _negCount;
    private readonly string _negValue;
    private readonly string _fifoPct;
    private readonly string _fifoAbs;
    private readonly string _actDays;
    private readonly string _timeTrackerMonths;
    private readonly string _timeTrackerOkCount;
    private readonly Action<string> _log;
    private readonly Action<string> _reportError;
    /// <summary>
    /// Optional callbacks: progress as a fraction from 0 to 1 across all platforms, and a heartbeat
    /// invoked once per tenant and once per check.
    /// </summary>
    private readonly Action<double>? _reportCrawlProgress;
    private readonly Action? _heartbeat;

    public HealthCheckRunner(string sourceConnectionString, IReadOnlyList<string> platforms, IReadOnlyList<(string PlatformLower, string NameLower)> skipList, string numberSeriesFreePct, string stockVsAccountingDiffPct, IReadOnlyDictionary<string, string> stockAccountsOverride, string negCount, string negValue, string fifoPct, string fifoAbs, string actDays, string timeTrackerMonths, string timeTrackerOkCount, Action<string> log, Action<string> reportError, Action<double>? reportCrawlProgress = null, Action? heartbeat = null)
    {
        _heartbeat = heartbeat;
        _sourceConnectionString = sourceConnectionString;
        _platforms = platforms;
        _reportCrawlProgress = reportCrawlProgress;
        _skipList = skipList;
        _numberSeriesFreePct = numberSeriesFreePct;
        _stockVsAccountingDiffPct = stockVsAccountingDiffPct;
        _stockAccountsOverride = stockAccountsOverride;
        _negCount = negCount;
        _negValue = negValue;
        _fifoPct = fifoPct;
        _fifoAbs = fifoAbs;
        _actDays = actDays; // inlined as a literal into the activity probe below
        _timeTrackerMonths = timeTrackerMonths;
        _timeTrackerOkCount = timeTrackerOkCount;
        _log = log;
        _reportError = reportError;
    }

    public HealthCheckResults Run(CancellationToken ct)
    {
        var results = new HealthCheckResults();
        for (var pi = 0; pi < _platforms.Count; pi++)
        {
            var platform = _platforms[pi];
            ct.ThrowIfCancellationRequested();

            // Both tenant listing and the checks for this platform run against this per-platform
            // accounting catalog.
            var accountingCatalog = $"Qualara#{platform}#master#Accounting";
            var cs = new SqlConnectionStringBuilder(_sourceConnectionString) { InitialCatalog = accountingCatalog }.ConnectionString;

            List<TenantInfo> tenants;
            try
            {
                using var conn = new SqlConnection(cs);
                conn.Open();
                tenants = GetTenants(platform, conn);
            }
            catch (SqlException e)
            {
                // Either way the platform contributes nothing. Expected absences are only logged,
                // and other SQL errors go to _reportError.
                if (SqlErrorClassifier.IsExpectedAbsence(e)) _log($"{platform}: not present on this server — skipping ({e.Message}).");
                else _reportError($"{platform}: cannot connect — {e.Message}");
                continue;
            }

            // An empty tenant list also skips the platform without adding a Platforms row.
            if (tenants.Count == 0) { _log($"{platform}: no tenants found (platform may not exist on this server) — skipping."); continue; }
            _log($"{platform}: {tenants.Count} tenant(s) found.");
            // synced_at is left DBNull in this table.
            results.Platforms.Rows.Add(platform.ToLowerInvariant(), DBNull.Value);

            var crawled = 0;
            foreach (var t in tenants)
            {
                ct.ThrowIfCancellationRequested();
                _heartbeat?.Invoke();
                crawled++;
                // Progress is platforms done plus this platform's tenant fraction, divided by the
                // platform count. For example, with 2 platforms, the second one (pi=1) and 3 of 4
                // tenants crawled, (1 + 0.75) / 2 = 0.875. It is reported before the skip test, so
                // skipped tenants still advance it.
                _reportCrawlProgress?.Invoke((pi + (double)crawled / tenants.Count) / _platforms.Count);
                // Skip-listed tenants get no Tenants row and no checks.
                if (ShouldSkip(platform, t.TenantName, t.SchemaName)) { _log($"  {platform}/{t.TenantName}: skipped (SkipCheckFor)."); continue; }

                // Demo and template tenants are recorded here before the next line keeps them from
                // being checked.
                results.Tenants.Rows.Add(t.TenantName, platform.ToLowerInvariant(), t.SchemaName, t.IsDemo ? true : false, t.IsTemplate ? true : false, DBNull.Value);
                if (t.IsDemo || t.IsTemplate) continue;

                // Each tenant's findings come back in a separate table with the same layout, so
                // ImportRow copies them column for column.
                foreach (DataRow fr in RunChecksForTenant(platform, t.SchemaName, t.TenantName).Rows)
                    results.Findings.ImportRow(fr);
            }
            _log($"{platform}: done.");
        }

        return results;
    }

    /// <summary>
    /// The fallback runs only when the catalog query returns null after a SqlException. An empty
    /// list from the catalog is kept, so the platform is then skipped.
    /// </summary>
    private List<TenantInfo> GetTenants(string platform, SqlConnection conn) =>
        TryGetTenantsFromAppBuilder(platform, conn) ?? GetTenantsBySchemaNameOnly(conn);

    /// <summary>
    /// Reads the tenant schemas joined to the platform's ApplicationBuilder tenant catalog (name and demo flag),
    /// leaving out deleted tenants and keeping schemas that have no catalog row. Returns null when the catalog
    /// cannot be queried, so the caller falls back to the schema names alone.
    /// </summary>
    private List<TenantInfo>? TryGetTenantsFromAppBuilder(string platform, SqlConnection conn)
    {
        try
        {
            // 'Tenant[_]%' brackets the underscore because a bare _ is a LIKE wildcard. The LEFT
            // JOIN keeps schemas with no catalog row, whose name defaults to the schema name and
            // IsDemo to 0. The catalog name is inserted by Replace on the {appBuilderDb}
            // placeholder.
            var sql = """
                SELECT s.name                                AS SchemaName,
                       ISNULL(t.Name, s.name)               AS TenantName,
                       ISNULL(t.IsDemo, 0)                  AS IsDemo
                FROM sys.schemas s
                LEFT JOIN [{appBuilderDb}].dbo.Tenants t ON t.SchemaName = s.name
                WHERE s.name LIKE 'Tenant[_]%'
                  AND (t.Deleted_At IS NULL OR t.SchemaName IS NULL)
                ORDER BY s.name
                """.Replace("{appBuilderDb}", $"Qualara#{platform}#master#ApplicationBuilder");

            // IsTemplate is never read from the catalog, so no tenant listed by this method is a
            // template.
            var list = new List<TenantInfo>();
            using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 30 };
            using var r = cmd.ExecuteReader();
            while (r.Read()) list.Add(new TenantInfo(r.GetString(0), r.GetString(1), r.GetBoolean(2), IsTemplate: false));
            return list;
        }
        catch (SqlException)
        {
            // Only SQL errors trigger the fallback; any other exception propagates to Run.
            return null;
        }
    }

    /// <summary>
    /// Fallback when ApplicationBuilder can't be queried: enumerate the tenant schemas themselves. Every tenant found
    /// this way is treated as neither a demo nor a template.
    /// </summary>
    private static List<TenantInfo> GetTenantsBySchemaNameOnly(SqlConnection conn)
    {
        var list = new List<TenantInfo>();
        // This uses the same schema filter as the catalog query, but without names or demo flags.
        using var cmd = new SqlCommand("SELECT name FROM sys.schemas WHERE name LIKE 'Tenant[_]%' ORDER BY name", conn) { CommandTimeout = 30 };
        using var r = cmd.ExecuteReader();
        while (r.Read())
        {
            var schema = r.GetString(0);
            list.Add(new TenantInfo(schema, schema, false, false));
        }
        return list;
    }

    /// <summary>
    /// Returns true when the tenant's Inventory database has any stock entry or non-stock entry
    /// dated within the last _actDays days. It reaches that database through three-part names on
    /// the accounting connection.
    /// </summary>
    private bool IsTenantActive(string platform, string schemaName, SqlConnection conn)
    {
        var sql = $"""
            SELECT CASE WHEN
                EXISTS (SELECT 1 FROM Qualara#{platform}#master#Inventory.{schemaName}.StockEntries
                        WHERE StockDate > DATEADD(DAY, -{_actDays}, GETDATE()))
                OR
                EXISTS (SELECT 1 FROM Qualara#{platform}#master#Inventory.{schemaName}.NonStockEntries
                        WHERE RegistrationDate > DATEADD(DAY, -{_actDays}, GETDATE()))
            THEN 1 ELSE 0 END
            """;
        try
        {
            using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 30 };
            // The CASE yields an int 1 or 0, so the scalar unboxes as int.
            return (int)(cmd.ExecuteScalar()!) == 1;
        }
        catch
        {
            return true; // when in doubt, don't skip
        }
    }

    /// <summary>
    /// Opens a dedicated connection per tenant. It returns an empty table when that connection
    /// cannot open or the tenant shows no recent activity; otherwise it runs every public and
    /// internal template in order and adds one finding per result row.
    /// </summary>
    internal DataTable RunChecksForTenant(string platform, string schemaName, string tenantName)
    {
        var findings = BuildFindingsTable();
        var accountingCatalog = $"Qualara#{platform}#master#Accounting";
        var cs = new SqlConnectionStringBuilder(_sourceConnectionString) { InitialCatalog = accountingCatalog }.ConnectionString;
        using var conn = new SqlConnection(cs);
        try { conn.Open(); }
        catch (SqlException e)
        {
            if (SqlErrorClassifier.IsExpectedAbsence(e)) _log($"  {platform}/{schemaName} ({tenantName}): not present — skipping ({e.Message}).");
            else _reportError($"  {platform}/{schemaName} ({tenantName}): cannot open — {e.Message}");
            return findings;
        }
        // Inactive tenants yield no findings but keep the Tenants row Run already added.
        if (!IsTenantActive(platform, schemaName, conn))
        {
            _log($"  {platform}/{schemaName} ({tenantName}): ingen aktivitet de sidste {_actDays} dage — springer over.");
            return findings;
        }

        // Per-tenant override wins (keyed "platform|tenant" or "platform|schema"); otherwise every account in the
        // 'Inventory' account group is used.
        var overrideKeyName = $"{platform.ToLowerInvariant()}|{tenantName.ToLowerInvariant()}";
        var overrideKeySchema = $"{platform.ToLowerInvariant()}|{schemaName.ToLowerInvariant()}";
        // The override list is split on commas, and TRY_CAST drops parts that are not integers, so
        // "1100,x,1200" yields 1100 and 1200. Single quotes are doubled so the list stays inside
        // its SQL literal.
        string stockAccountsBody;
        // The tenant-name key is tried first; the schema key is used only when the name has no
        // entry.
        if (_stockAccountsOverride.TryGetValue(overrideKeyName, out var sa) || _stockAccountsOverride.TryGetValue(overrideKeySchema, out sa))
            stockAccountsBody = $"    SELECT TRY_CAST(value AS int) AS AccountNumber FROM STRING_SPLIT('{sa.Replace("'", "''")}', ',') WHERE TRY_CAST(value AS int) IS NOT NULL";
        else
            stockAccountsBody = """
                SELECT a.Number AS AccountNumber
                FROM Qualara#Prod03#master#Accounting._s_.AccountGroups ag
                INNER JOIN Qualara#Prod03#master#Accounting._s_.AccountGroupAccounts aga ON aga.AccountGroup_Id = ag.Id
                INNER JOIN Qualara#Prod03#master#Accounting._s_.Accounts a ON a.Id = aga.Account_Id
                WHERE ag.SystemName = 'Inventory'
                """;

        // The start time only feeds the elapsed-seconds log at the end.
        var tenantStart = DateTime.UtcNow;
        // Public templates run first, then internal-only ones; one template's failure does not
        // stop the rest.
        foreach (var check in HealthCheckSqlTemplates.All.Concat(HealthCheckSqlTemplates.InternalOnly))
        {
            _heartbeat?.Invoke();
            // __STOCKACCOUNTS_BODY__ is replaced first so that the default body's _s_ and Prod03
            // placeholders are also substituted by the Replace calls that follow.
            var sql = check.Sql
                .Replace("__STOCKACCOUNTS_BODY__", stockAccountsBody)
                .Replace("_s_", schemaName)
                .Replace("Prod03", platform) // the templates name the platform "Prod03" — replaced with the tenant's actual platform
                .Replace("__FREEPCT__", _numberSeriesFreePct)
                .Replace("__DIFFPCT__", _stockVsAccountingDiffPct)
                .Replace("__NEG_COUNT__", _negCount)
                .Replace("__NEG_VALUE__", _negValue)
                .Replace("__FIFO_PCT__", _fifoPct)
                .Replace("__FIFO_ABS__", _fifoAbs)
                .Replace("__TIMETRACKER_MONTHS__", _timeTrackerMonths)
                .Replace("__TIMETRACKER_OK_COUNT__", _timeTrackerOkCount);
            try
            {
                // Checks get a 300-second timeout, ten times the 30 seconds given to the
                // tenant-listing and activity queries.
                using var cmd = new SqlCommand(sql, conn) { CommandTimeout = 300 };
                using var r = cmd.ExecuteReader();
                while (r.Read())
                    AddFinding(findings, r, check, platform.ToLowerInvariant(), tenantName, DBNull.Value);
            }
            catch (SqlException e)
            {
                // Errors are handled per check: expected absences are logged as skipped, others
                // are reported, and the loop continues with the next template.
                if (SqlErrorClassifier.IsExpectedAbsence(e)) _log($"  {platform}/{schemaName} ({tenantName}) [{check.Name}]: skipped — {e.Message}");
                else _reportError($"  {platform}/{schemaName} ({tenantName}) [{check.Name}]: ERROR — {e.Message}");
            }
        }
        // Logs the tenant's finding count and elapsed time in whole seconds.
        _log($"  {platform}/{schemaName} ({tenantName}): {findings.Rows.Count} fund på {(DateTime.UtcNow - tenantStart).TotalSeconds:F0} s.");
        return findings;
    }

    /// <summary>
    /// Matches case-insensitively by lowercasing all three names. A skip entry matches when its
    /// platform equals this one and its name equals either the tenant name or the schema name.
    /// </summary>
    private bool ShouldSkip(string platform, string tenantName, string schemaName)
    {
        var pLower = platform.ToLowerInvariant();
        var nLower = tenantName.ToLowerInvariant();
        var sLower = schemaName.ToLowerInvariant();
        foreach (var (p, name) in _skipList)
            if (p == pLower && (name == nLower || name == sLower)) return true;
        return false;
    }

    /// <summary>
    /// This column order is the positional order in which AddFinding passes its 15 values to
    /// Rows.Add, so adding or moving a column means changing both.
    /// </summary>
    internal static DataTable BuildFindingsTable() => new() { Columns = {
        { "platform", typeof(string) },
        { "tenant", typeof(string) },
        { "organizational_unit", typeof(string) },
        { "check_name", typeof(string) },
        { "problem", typeof(string) },
        { "severity", typeof(int) },
        { "related_type_1", typeof(string) },
        { "related_entity_1", typeof(string) },
        { "related_type_2", typeof(string) },
        { "related_entity_2", typeof(string) },
        { "remark", typeof(string) },
        { "synced_at", typeof(DateTimeOffset) },
        { "category", typeof(string) },
        { "impact_amount", typeof(decimal) },
        { "fix_hint", typeof(string) }
    } };

    /// <summary>
    /// The result set must contain CheckName, Problem, Prio, OrganizationalUnit, RelatedType1/2,
    /// RelatedEntity1/2 and Remark, because GetOrdinal is called on them directly. CheckName and
    /// Problem must also be non-null, since they are read with GetString.
    /// </summary>
    internal static void AddFinding(DataTable findings, SqlDataReader reader, HealthCheckDefinition check, string platform, string tenantName, object syncedAt)
    {
        // Category, ImpactAmount and FixHint are optional. A missing or NULL Category falls back
        // to the check definition's category, and ImpactAmount goes through Convert.ToDecimal, so
        // any numeric SQL type is accepted.
        var reportedCategory = HasColumn(reader, "Category") ? Str(reader, "Category") : DBNull.Value;
        findings.Rows.Add(
            platform,
            tenantName,
            Str(reader, "OrganizationalUnit"),
            reader.GetString(reader.GetOrdinal("CheckName")),
            reader.GetString(reader.GetOrdinal("Problem")),
            reader.IsDBNull(reader.GetOrdinal("Prio")) ? DBNull.Value : reader.GetInt32(reader.GetOrdinal("Prio")),
            Str(reader, "RelatedType1"),
            Str(reader, "RelatedEntity1"),
            Str(reader, "RelatedType2"),
            Str(reader, "RelatedEntity2"),
            Str(reader, "Remark"),
            syncedAt,
            reportedCategory == DBNull.Value ? check.Category : reportedCategory,
            HasColumn(reader, "ImpactAmount") && !reader.IsDBNull(reader.GetOrdinal("ImpactAmount")) ? Convert.ToDecimal(reader.GetValue(reader.GetOrdinal("ImpactAmount"))) : DBNull.Value,
            HasColumn(reader, "FixHint") ? Str(reader, "FixHint") : DBNull.Value);
    }

    /// <summary>
    /// Scans the result set's column names ignoring case. It is called per row, costing one pass
    /// over the fields each time.
    /// </summary>
    private static bool HasColumn(SqlDataReader reader, string column)
    {
        for (var i = 0; i < reader.FieldCount; i++)
            if (string.Equals(reader.GetName(i), column, StringComparison.OrdinalIgnoreCase)) return true;
        return false;
    }

    /// <summary>
    /// Column order matches the two values Run adds per platform.
    /// </summary>
    internal static DataTable BuildPlatformsTable() => new() { Columns = {
        { "platform", typeof(string) },
        { "synced_at", typeof(DateTimeOffset) }
    } };

    /// <summary>
    /// Column order matches the positional Rows.Add in Run: tenant, platform, schema, demo flag,
    /// template flag, synced_at.
    /// </summary>
    internal static DataTable BuildTenantsTable() => new() { Columns = {
        { "tenant", typeof(string) },
        { "platform", typeof(string) },
        { "schema_name", typeof(string) },
        { "is_demo", typeof(bool) },
        { "is_template", typeof(bool) },
        { "synced_at", typeof(DateTimeOffset) }
    } };

    /// <summary>
    /// Maps SQL NULL to DBNull so the DataTable stores a null. Non-NULL values must be strings, or
    /// GetString throws.
    /// </summary>
    private static object Str(SqlDataReader reader, string column)
    {
        var ord = reader.GetOrdinal(column);
        return reader.IsDBNull(ord) ? DBNull.Value : reader.GetString(ord);
    }
}
