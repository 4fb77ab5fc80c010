/*
 * Runs health checks against a source database server and mirrors the results into Azure SQL
 * tables for reporting. ProcessInternal reads the step parameters and falls back to defaults for
 * blank or unparsable thresholds. It then works in three progress phases: it creates or upgrades
 * the target schema, runs HealthCheckRunner over the configured platforms, and fully replaces the
 * platform, tenant and finding tables before writing a per-day history snapshot. A scan that
 * returns no platforms stops before any table is truncated. Each write step opens its own
 * connection, and plain statements go through Execute.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.OleDbConnector;
using Qualara.SyncTool.Sync.Extensions;
using Microsoft.Data.SqlClient;
using System.Data;

namespace Qualara.SyncTool.Actions.InternalHealthCheckAction;

public class InternalHealthCheckSyncAction : BaseAction
{
    public InternalHealthCheckSyncAction(Common.ModelController modelController) : base(modelController)
    {
        SupportExecute = true;
        RequiresDirectDatabaseAccess = true;
    }

    public override string ActionName => "Internal Health Check Sync";

    public override string GetLocalizedActionName() => ActionName;

    public override List<ParameterInfo> GetParameters()
    {
        // Extends the base parameters with the connection strings, options and thresholds. Every
        // value is a string, and ProcessInternal parses each one and supplies a default where
        // needed.
        var list = base.GetParameters();
        list.AddRange(
        [
            new() { ParameterName = "SaperaConnectionString",  ParameterValue = "", SupportOverwrite = false },
            new() { ParameterName = "AzureSqlConnectionString", ParameterValue = "", SupportOverwrite = false },
            new() { ParameterName = "TrustServerCertificate",   ParameterValue = "true" },
            new() { ParameterName = "DropAndRecreate",          ParameterValue = "false" },
            new() { ParameterName = "SkipCheckFor",             ParameterValue = "" },
            new() { ParameterName = "Platforms",                ParameterValue = "Prod02,Prod03,Prod05,Prod06" },
            // threshold knobs
            new() { ParameterName = "NumberSeriesFreePct",         ParameterValue = "5" },
            new() { ParameterName = "StockVsAccountingDiffPct",    ParameterValue = "10" },
            new() { ParameterName = "StockAccountsOverride",       ParameterValue = "" },   // bc=tenant:accNo;...
            new() { ParameterName = "NegativeStockCountThreshold", ParameterValue = "1" },
            new() { ParameterName = "NegativeStockValueThreshold", ParameterValue = "100" },
            new() { ParameterName = "FifoValueDiffPct",            ParameterValue = "5" },
            new() { ParameterName = "FifoValueDiffAbs",            ParameterValue = "2" },
            new() { ParameterName = "ActivityDays",                ParameterValue = "14" },
            new() { ParameterName = "TimeTrackerNotCompletedMonths", ParameterValue = "1" },
            new() { ParameterName = "TimeTrackerNotCompletedOkCount", ParameterValue = "10" },
        ]);
        return list;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        var settings = Model.Settings.ActiveStepSettings;
        string saperaConnStr = settings.GetParameterValue("SaperaConnectionString");
        string azureConnStr  = settings.GetParameterValue("AzureSqlConnectionString");
        bool   dropAndRecreate = settings.GetBooleanParameterValue("DropAndRecreate");
        string skipRaw  = settings.GetParameterValue("SkipCheckFor");
        string platforms = settings.GetParameterValue("Platforms");

        // Both connection strings are required. Without either, the run stops with an error before
        // any connection is opened or any schema is touched.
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

        var skipList      = ParseSkipList(skipRaw);
        var platformList  = ParsePlatforms(platforms);
        var numberSeriesFreePct = settings.GetParameterValue("NumberSeriesFreePct");
        // These thresholds must parse as integers, but they are passed on as strings. A blank or
        // non-integer value falls back to the same default as the parameter list, e.g. "5.5"
        // becomes "5".
        if (string.IsNullOrWhiteSpace(numberSeriesFreePct) || !int.TryParse(numberSeriesFreePct, out _)) numberSeriesFreePct = "5";

        var stockVsAccountingDiffPct = settings.GetParameterValue("StockVsAccountingDiffPct");
        if (string.IsNullOrWhiteSpace(stockVsAccountingDiffPct) || !int.TryParse(stockVsAccountingDiffPct, out _)) stockVsAccountingDiffPct = "10";

        var timeTrackerNotCompletedMonths = settings.GetParameterValue("TimeTrackerNotCompletedMonths");
        if (string.IsNullOrWhiteSpace(timeTrackerNotCompletedMonths) || !int.TryParse(timeTrackerNotCompletedMonths, out _)) timeTrackerNotCompletedMonths = "1";
        var timeTrackerNotCompletedOkCount = settings.GetParameterValue("TimeTrackerNotCompletedOkCount");
        if (string.IsNullOrWhiteSpace(timeTrackerNotCompletedOkCount) || !int.TryParse(timeTrackerNotCompletedOkCount, out _)) timeTrackerNotCompletedOkCount = "10";

        // These thresholds go through Coerce, which accepts any decimal. So "2.5" is kept here,
        // while the integer-only settings above would replace it with their default.
        string negativeStockCountThreshold = Coerce(settings.GetParameterValue("NegativeStockCountThreshold"), "1");
        string negativeStockValueThreshold = Coerce(settings.GetParameterValue("NegativeStockValueThreshold"), "100");
        string fifoValueDiffPct  = Coerce(settings.GetParameterValue("FifoValueDiffPct"), "5");
        string fifoValueDiffAbs  = Coerce(settings.GetParameterValue("FifoValueDiffAbs"), "2");
        string activityDays      = Coerce(settings.GetParameterValue("ActivityDays"), "14");
        var stockAccountsOverride = ParseStockAccountsOverride(settings.GetParameterValue("StockAccountsOverride"));

        // Three phases: schema, checks, then the sync to Azure. Each ReportPhaseDone call closes
        // one of them.
        BeginStepProgress(3);

        // 1. Ensure schema
        var builder = new SqlConnectionStringBuilder(azureConnStr);
        // Only the server and database names are logged, not the full connection string.
        AddToJobResult($"Ensuring Azure SQL schema on {builder.DataSource} / {builder.InitialCatalog}...");
        // Without DropAndRecreate, this only creates missing tables and columns, so it can run on
        // every sync and leaves existing data in place.
        EnsureAzureSchema(azureConnStr, dropAndRecreate);
        AddToJobResult("Schema ready.");
        ReportPhaseDone();

        // Cancellation is checked once between the schema phase and the checks; the runner
        // receives the token for the long phase.
        cancellationToken.ThrowIfCancellationRequested();

        // 2. Run checks across all platforms and tenants
        if (skipList.Count > 0)
            AddToJobResult($"Skipping {skipList.Count} tenant(s): {string.Join(", ", skipList.Select(s => s.tenant + "=" + s.check))}");

        AddToJobResult("Running health checks across all platforms and tenants...");
        // The callbacks route runner output into this action: log lines go to the job result,
        // errors to the model, crawl progress to the current phase, and heartbeats to the watchdog
        // under this operation's id.
        var runner = new HealthCheckRunner(
            sourceConnectionString: saperaConnStr,
            platforms: platformList,
            skipList: skipList,
            numberSeriesFreePct: numberSeriesFreePct,
            stockVsAccountingDiffPct: stockVsAccountingDiffPct,
            stockAccountsOverride: stockAccountsOverride,
            negCount: negativeStockCountThreshold,
            negValue: negativeStockValueThreshold,
            fifoPct: fifoValueDiffPct,
            fifoAbs: fifoValueDiffAbs,
            actDays: activityDays,
            timeTrackerMonths: timeTrackerNotCompletedMonths,
            timeTrackerOkCount: timeTrackerNotCompletedOkCount,
            log: AddToJobResult,
            reportError: msg => { Model.AddError(msg); },
            reportCrawlProgress: ReportPhaseProgress,
            heartbeat: () => WatchdogRunner.Heartbeat(Model.OpId));

        // Run returns three DataTables (Platforms, Tenants, Findings), which are written as they
        // are once stamped.
        var results = runner.Run(cancellationToken);
        ReportPhaseDone();

        // Never wipe the last good sync on a scan that could not reach any platform — the data the
        // report reads must stay as-is instead of momentarily turning to zero about every platform.
        if (results.Platforms.Rows.Count == 0)
        {
            Model.AddError("Health check sync read no platforms from the source server — Azure SQL left "
                + "unchanged to preserve the last successful sync.");
            return;
        }

        // 3. Stamp synced_at and push to Azure
        var syncedAt = DateTimeOffset.UtcNow;
        // One timestamp, taken once, is written into every row of all three tables, so the rows of
        // one sync share a synced_at value. Each table needs a synced_at column, or the DataRow
        // indexer throws.
        StampSyncedAt(results.Findings, syncedAt);
        StampSyncedAt(results.Platforms, syncedAt);
        StampSyncedAt(results.Tenants, syncedAt);

        AddToJobResult($"Collected {results.Findings.Rows.Count} findings across {results.Platforms.Rows.Count} platform(s) and {results.Tenants.Rows.Count} tenant(s) — syncing...");

        // Order matters here: the history snapshot below reads hc_health_checks, so it must run
        // after the findings are replaced.
        BulkReplace(azureConnStr, "dbo.hc_dim_platforms", results.Platforms);
        BulkReplace(azureConnStr, "dbo.hc_dim_tenants",   results.Tenants);
        BulkReplace(azureConnStr, "dbo.hc_health_checks", results.Findings);

        // per-day snapshot of findings by check
        using (SqlConnection conn = new(azureConnStr))
        {
            conn.Open();
            // Today's snapshot is deleted before the insert, so a second run on the same day
            // replaces it instead of violating the primary key on (snapshot_date, platform,
            // tenant, check_name). The date is taken in the named time zone, not UTC. Each group
            // of fresh findings yields its count, the sum of absolute impact amounts,
            // MAX(category) and MIN(severity).
            Execute(conn, """
                DELETE FROM dbo.hc_health_checks_history WHERE snapshot_date = CAST(SYSDATETIMEOFFSET() AT TIME ZONE 'Romance Standard Time' AS DATE);
                INSERT INTO dbo.hc_health_checks_history (snapshot_date, platform, tenant, check_name, category, severity, findings, impact_amount)
                SELECT CAST(SYSDATETIMEOFFSET() AT TIME ZONE 'Romance Standard Time' AS DATE), platform, tenant, check_name,
                       MAX(category), MIN(severity), COUNT(*), SUM(ABS(impact_amount))
                FROM dbo.hc_health_checks
                GROUP BY platform, tenant, check_name;
                """, timeoutSeconds: 300);
        }
        ReportPhaseDone();

        AddToJobResult($"Done — {results.Platforms.Rows.Count} platforms, {results.Tenants.Rows.Count} tenants, {results.Findings.Rows.Count} findings in Azure SQL.");
    }

    #region private

    /// <summary>
    /// Creates the four health-check tables when they are missing and adds the category,
    /// impact_amount and fix_hint columns to an older hc_health_checks. With dropAndRecreate, the
    /// tables dropped below are recreated empty.
    /// </summary>
    private void EnsureAzureSchema(string azureConnStr, bool dropAndRecreate)
    {
        using SqlConnection conn = new(azureConnStr);
        conn.Open();

        if (dropAndRecreate)
        {
            // Only the health-check tables — a shared Azure database can hold other tools' tables too.
            Execute(conn, "IF OBJECT_ID('dbo.hc_health_checks', 'U') IS NOT NULL DROP TABLE dbo.hc_health_checks");
            Execute(conn, "IF OBJECT_ID('dbo.hc_dim_tenants',   'U') IS NOT NULL DROP TABLE dbo.hc_dim_tenants");
            Execute(conn, "IF OBJECT_ID('dbo.hc_dim_platforms', 'U') IS NOT NULL DROP TABLE dbo.hc_dim_platforms");
            AddToJobResult("Dropped all health check tables.");
        }

        // Existence is checked in sys.tables by name and dbo schema, so a table with the same name
        // in another schema does not count.
        Execute(conn, """
            IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_dim_platforms' AND schema_id = SCHEMA_ID('dbo'))
            CREATE TABLE dbo.hc_dim_platforms (
                platform     VARCHAR(50)    NOT NULL PRIMARY KEY,
                synced_at    DATETIMEOFFSET NOT NULL
            )
            """);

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

        // The CREATE and the ALTERs run as one batch. On a freshly created table the columns
        // already exist, so each COL_LENGTH check skips its ALTER.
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

        // The history key is snapshot_date plus platform, tenant and check_name, which matches the
        // GROUP BY of the daily snapshot.
        Execute(conn, """
            IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'hc_health_checks_history' AND schema_id = SCHEMA_ID('dbo'))
            CREATE TABLE dbo.hc_health_checks_history (
                snapshot_date       DATE              NOT NULL,
                platform            VARCHAR(50)       NOT NULL,
                tenant              VARCHAR(100)      NOT NULL,
                check_name          VARCHAR(100)      NOT NULL,
                category            NVARCHAR(30)      NULL,
                severity            INT               NOT NULL,
                findings            INT               NOT NULL,
                impact_amount       DECIMAL(19,2)     NULL,
                CONSTRAINT PK_hc_health_checks_history PRIMARY KEY (snapshot_date, platform, tenant, check_name)
            )
            """);
    }

    // Full replace: truncate, then bulk insert.
    private static void BulkReplace(string azureConnStr, string tableName, System.Data.DataTable data)
    {
        using SqlConnection conn = new(azureConnStr);
        conn.Open();
        // The truncate and the bulk insert share one connection. Every DataTable column is mapped
        // by name, so a column missing from the destination table makes WriteToServer fail.
        Execute(conn, $"TRUNCATE TABLE {tableName}");
        using SqlBulkCopy bulk = new SqlBulkCopy(conn) { DestinationTableName = tableName, BulkCopyTimeout = 120 };
        // Map by name so identity/column order on the destination can't matter.
        foreach (DataColumn column in data.Columns)
            bulk.ColumnMappings.Add(column.ColumnName, column.ColumnName);
        // Rows are sent in one bulk write, with a 120-second timeout instead of the 60-second
        // default that Execute uses.
        bulk.WriteToServer(data);
    }

    /// <summary>
    /// Returns value when it parses as a decimal in the current culture, and the default otherwise.
    /// E.g. " " or "abc" gives the default, while "100" stays "100".
    /// </summary>
    private static string Coerce(string? value, string defaultValue)
    {
        if (!string.IsNullOrWhiteSpace(value) && decimal.TryParse(value, out _)) return value;
        return defaultValue;
    }

    /// <summary>
    /// Blank input yields the same four platforms as the parameter default. Otherwise entries are
    /// split on commas, trimmed, and empty ones dropped, e.g. "Prod02, ,Prod05" gives [Prod02,
    /// Prod05]; case is kept.
    /// </summary>
    private static IReadOnlyList<string> ParsePlatforms(string raw)
    {
        if (string.IsNullOrWhiteSpace(raw))
            return ["Prod02", "Prod03", "Prod05", "Prod06"];
        return raw.Split(',').Select(p => p.Trim()).Where(p => !string.IsNullOrWhiteSpace(p)).ToList();
    }

    // "bc=tenant:accNo;bc=tenant:accNo": the General Ledger account holding stock per tenant.
    private static Dictionary<string, string> ParseStockAccountsOverride(string? raw)
    {
        Dictionary<string, string> result = new();
        if (string.IsNullOrWhiteSpace(raw))
            return result;
        // Each ';'-separated pair needs '=' before ':'. The key is "bc|tenant" in lower case, and
        // the account is kept as typed. E.g. "B1=TenA:1400;x" gives {"b1|tena": "1400"}, and "x"
        // is skipped for lack of a colon. A later pair with the same key overwrites the earlier
        // one.
        foreach (string pair in raw.Split(';'))
        {
            int colon = pair.IndexOf(':');
            if (colon < 0)
                continue;
            int eq = pair.IndexOf('=');
            // "bc=tenant:acc"
            if (eq < 0 || eq > colon)
                continue;
            string bc = pair[..eq].Trim().ToLowerInvariant();
            string tenant = pair[(eq + 1)..colon].Trim().ToLowerInvariant();
            string account = pair[(colon + 1)..].Trim();
            if (bc.Length > 0 && tenant.Length > 0 && account.Length > 0)
                result[bc + "|" + tenant] = account;
        }
        return result;
    }

    /// <summary>
    /// Entries are comma-separated "tenant=check" pairs, with both sides trimmed and lowercased. An
    /// entry with other than exactly one '=' or with a blank side is dropped, e.g. "T1=NegStock,
    /// bad, a=b=c" gives [(t1, negstock)]. Duplicate entries are kept.
    /// </summary>
    private static List<(string tenant, string check)> ParseSkipList(string raw)
    {
        List<(string, string)> result = [];
        if (string.IsNullOrWhiteSpace(raw))
            return result;
        foreach (string entry in raw.Split(','))
        {
            string[] parts = entry.Trim().Split('=');
            if (parts.Length == 2 && !string.IsNullOrWhiteSpace(parts[0]) && !string.IsNullOrWhiteSpace(parts[1]))
                result.Add((parts[0].Trim().ToLowerInvariant(), parts[1].Trim().ToLowerInvariant()));
        }
        return result;
    }

    private static void StampSyncedAt(System.Data.DataTable table, DateTimeOffset syncedAt)
    {
        foreach (System.Data.DataRow row in table.Rows)
            row["synced_at"] = syncedAt;
    }

    /// <summary>
    /// Runs a statement that returns no rows on an already open connection. The timeout defaults to
    /// 60 seconds; the history snapshot raises it to 300.
    /// </summary>
    private static void Execute(SqlConnection conn, string sql, int timeoutSeconds = 60)
    {
        using var cmd = new SqlCommand(sql, conn);
        cmd.CommandTimeout = timeoutSeconds;
        cmd.ExecuteNonQuery();
    }

    #endregion
}
