/*
 * Copies permission data from the server named by MisaviaConnectionString into four reporting
 * tables in Azure SQL. The run reads its settings, stops on a missing connection string, parses
 * the platform and skip lists, and makes sure the tables exist, dropping them first when
 * DropAndRecreate is true. PermissionsRunner gets the source connection string and returns four
 * DataTables. If it read no platforms, the run stops before any table is written. Otherwise every
 * row gets one shared synced_at value, and each table is truncated and bulk-loaded in turn.
 */
using System.Data;
using System.Threading;
using Microsoft.Data.SqlClient;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.InternalTransferImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.InternalPermissionsAction;

/// <summary>
/// Reads the effective and assigned permissions across all platforms and tenants and writes them
/// into Azure SQL.
/// </summary>
public class InternalPermissionsSyncAction : BaseAction
{
    public InternalPermissionsSyncAction(ModelController modelController)
        : base(modelController)
    {
        SupportExecute = true;
        RequiresDirectDatabaseAccess = true;
    }

    public override string ActionName => "Internal Permissions Sync";

    public override string GetLocalizedActionName() => ActionName;

    /// <summary>
    /// Appends six parameters to the base list. The two connection strings default to empty and are
    /// checked in ProcessInternal. The Platforms default is the same list that ParsePlatforms falls
    /// back to when the value is blank.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        List<ParameterInfo> parameterInfos = base.GetParameters();
        parameterInfos.AddRange(new[]
        {
            new ParameterInfo
            {
                ParameterName = "MisaviaConnectionString",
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
        });
        return parameterInfos;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        StepSettings settings = Model.Settings.ActiveStepSettings;
        string misaviaConnectionString = settings.GetParameterValue("MisaviaConnectionString");
        string azureSqlConnectionString = settings.GetParameterValue("AzureSqlConnectionString");
        bool dropAndRecreate = settings.GetBooleanParameterValue("DropAndRecreate");
        string? skipCheckFor = settings.GetParameterValue("SkipCheckFor");
        string? platformsParameter = settings.GetParameterValue("Platforms");

        // Either missing connection string records one error and ends the run before any database
        // is opened, so no schema change happens.
        if (string.IsNullOrWhiteSpace(misaviaConnectionString)) { Model.Errors.Add("MisaviaConnectionString is required."); return; }
        if (string.IsNullOrWhiteSpace(azureSqlConnectionString)) { Model.Errors.Add("AzureSqlConnectionString is required."); return; }

        var skipList = ParseSkipList(skipCheckFor);
        var platforms = ParsePlatforms(platformsParameter);

        SqlConnectionStringBuilder azureCsb = new SqlConnectionStringBuilder(azureSqlConnectionString);
        AddToJobResult($"Ensuring Azure SQL schema on {azureCsb.DataSource} / {azureCsb.InitialCatalog}...");
        // Runs before the read, so a DropAndRecreate run leaves empty tables even when the read
        // then returns no platforms. The cancellation check after it is the last one here, so once
        // the runner returns, the writes are not cancelled by this method.
        EnsureAzureSchema(azureSqlConnectionString, dropAndRecreate);
        AddToJobResult("Schema ready.");
        cancellationToken.ThrowIfCancellationRequested();

        if (skipList.Count > 0)
            AddToJobResult($"Skipping {skipList.Count} tenant(s): {string.Join(", ", skipList.Select(s => $"{s.Platform}={s.Tenant}"))}");

        AddToJobResult($"Resolving effective permissions across all platforms and tenants...");
        // The runner also gets two callbacks: its progress text goes to the job result, and its
        // error messages go to Model.AddError without an exception.
        var runner = new PermissionsRunner(
            misaviaConnectionString,
            platforms,
            skipList,
            AddToJobResult,
            msg => Model.AddError(msg, null));
        var results = runner.Run(cancellationToken);

        // Without any platform read, proceeding would truncate every table; the last successful sync is kept instead.
        if (results.Platforms.Rows.Count == 0)
        {
            Model.AddError("Permissions sync read no platforms from the source server — Azure SQL left unchanged to preserve the last successful sync.", null);
            return;
        }

        // One timestamp is taken after the read and written into synced_at in all four tables, so
        // every row of a run carries the same value. Each table must already have a synced_at
        // column, or the DataRow indexer throws ArgumentException.
        DateTimeOffset syncedAt = DateTimeOffset.UtcNow;
        StampSyncedAt(results.Effective, syncedAt);
        StampSyncedAt(results.Assignments, syncedAt);
        StampSyncedAt(results.Platforms, syncedAt);
        StampSyncedAt(results.Tenants, syncedAt);

        AddToJobResult($"Collected {results.Effective.Rows.Count} effective permission(s) and {results.Assignments.Rows.Count} assignment(s) across {results.Platforms.Rows.Count} platform(s) " +
            $"and {results.Tenants.Rows.Count} tenant(s) — syncing...");

        // Each call truncates and reloads one table on its own connection, with no transaction
        // spanning the four. An exception in a later call therefore leaves the tables before it
        // already replaced.
        BulkReplace(azureSqlConnectionString, "dbo.perm_dim_platforms", results.Platforms);
        BulkReplace(azureSqlConnectionString, "dbo.perm_dim_tenants", results.Tenants);
        BulkReplace(azureSqlConnectionString, "dbo.perm_effective", results.Effective);
        BulkReplace(azureSqlConnectionString, "dbo.perm_assignments", results.Assignments);

        AddToJobResult($"Done — {results.Platforms.Rows.Count} platforms, {results.Tenants.Rows.Count} tenants, {results.Effective.Rows.Count} effective rows, {results.Assignments.Rows.Count} assignment rows in Azure SQL.");
    }

    /// <summary>
    /// Uses one connection for all statements. Tables are created only when missing, so a column
    /// change in these definitions reaches an existing database only after a run with
    /// DropAndRecreate set. The drops remove assignments and effective before the two dimension
    /// tables.
    /// </summary>
    private void EnsureAzureSchema(string azureConnStr, bool dropAndRecreate)
    {
        using var conn = new SqlConnection(azureConnStr);
        conn.Open();

        if (dropAndRecreate)
        {
            Execute(conn, @"IF OBJECT_ID('dbo.perm_assignments',   'U') IS NOT NULL DROP TABLE dbo.perm_assignments");
            Execute(conn, @"IF OBJECT_ID('dbo.perm_effective',     'U') IS NOT NULL DROP TABLE dbo.perm_effective");
            Execute(conn, @"IF OBJECT_ID('dbo.perm_dim_tenants',   'U') IS NOT NULL DROP TABLE dbo.perm_dim_tenants");
            Execute(conn, @"IF OBJECT_ID('dbo.perm_dim_platforms', 'U') IS NOT NULL DROP TABLE dbo.perm_dim_platforms");
            AddToJobResult("Dropped all permission tables.");
        }

        // platform is the primary key, so duplicate platform rows in the runner's Platforms table
        // make the bulk copy into this table fail.
        Execute(conn, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_dim_platforms' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_dim_platforms (
    platform     VARCHAR(50)    NOT NULL PRIMARY KEY,
    synced_at    DATETIMEOFFSET NOT NULL
)");

        Execute(conn, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_dim_tenants' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_dim_tenants (
    tenant       VARCHAR(255)   NOT NULL,
    platform     VARCHAR(50)    NOT NULL,
    schema_name  VARCHAR(100)   NOT NULL,
    is_demo      BIT            NOT NULL,
    is_template  BIT            NOT NULL,
    synced_at    DATETIMEOFFSET NOT NULL
)");

        // The id columns of perm_effective and perm_assignments are IDENTITY and filled by the
        // server. The DataTables need not carry them, because the bulk copy maps only the columns
        // the DataTable has.
        Execute(conn, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_effective' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_effective (
    id                   INT IDENTITY(1,1) PRIMARY KEY,
    platform             VARCHAR(50)    NOT NULL,
    tenant               VARCHAR(255)   NOT NULL,
    trustee_id           INT            NOT NULL,
    trustee_name         NVARCHAR(255)  NOT NULL,
    trustee_display_name NVARCHAR(255)  NULL,
    trustee_kind         VARCHAR(10)    NOT NULL,   -- 'User' / 'Group'
    is_system            BIT            NOT NULL,    -- heuristic: admin/api/synctool/service account
    email                NVARCHAR(255)  NULL,
    is_disabled          BIT            NULL,        -- NULL for groups
    permission           VARCHAR(200)   NOT NULL,
    is_ou_scoped         BIT            NOT NULL,    -- permission is defined per organizational unit
    ou_name              NVARCHAR(255)  NULL,        -- the OU it applies to (when is_ou_scoped = 1)
    entity_type          VARCHAR(100)   NULL,        -- raw EntityTypeSystemName
    entity_external_id   INT            NULL,
    entity_display_name  NVARCHAR(255)  NULL,
    effective_value      VARCHAR(10)    NOT NULL,    -- 'Allow' / 'Deny'
    is_allowed           BIT            NOT NULL,
    synced_at            DATETIMEOFFSET NOT NULL
)");

        Execute(conn, @"
IF NOT EXISTS (SELECT 1 FROM sys.tables WHERE name = 'perm_assignments' AND schema_id = SCHEMA_ID('dbo'))
CREATE TABLE dbo.perm_assignments (
    id                       INT IDENTITY(1,1) PRIMARY KEY,
    platform                 VARCHAR(50)    NOT NULL,
    tenant                   VARCHAR(255)   NOT NULL,
    trustee_id               INT            NOT NULL,
    trustee_name             NVARCHAR(255)  NOT NULL,
    trustee_kind             VARCHAR(10)    NOT NULL,
    permission               VARCHAR(200)   NOT NULL,
    value                    VARCHAR(10)    NOT NULL,   -- 'Allow' / 'Deny'
    is_allowed               BIT            NOT NULL,
    defined_on_trustee_id    INT            NOT NULL,
    defined_on_trustee_name  NVARCHAR(255)  NULL,
    defined_on_kind          VARCHAR(10)    NOT NULL,
    via_group                BIT            NOT NULL,   -- defined on a group, not the trustee itself
    is_ou_scoped             BIT            NOT NULL,
    ou_name                  NVARCHAR(255)  NULL,
    entity_type              VARCHAR(100)   NULL,
    entity_external_id       INT            NULL,
    entity_display_name      NVARCHAR(255)  NULL,
    synced_at                DATETIMEOFFSET NOT NULL
)");
    }

    /// <summary>
    /// Empties the table with TRUNCATE, then bulk-copies the DataTable with a 120 s timeout,
    /// mapping each column to the destination column of the same name. An empty DataTable leaves
    /// the table empty. A DataTable column with no destination column of that name makes
    /// WriteToServer throw.
    /// </summary>
    private static void BulkReplace(string azureConnStr, string tableName, DataTable data)
    {
        using var conn = new SqlConnection(azureConnStr);
        conn.Open();
        Execute(conn, $"TRUNCATE TABLE {tableName}");
        using var bulk = new SqlBulkCopy(conn) { DestinationTableName = tableName, BulkCopyTimeout = 120 };
        foreach (DataColumn col in data.Columns)
            bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
        bulk.WriteToServer(data);
    }

    /// <summary>
    /// Splits on commas, trims, and drops blank entries, keeping case and duplicates: " Prod02,
    /// ,prod05 " gives ["Prod02", "prod05"]. Only a null or blank value falls back to the four
    /// defaults; "," yields an empty list.
    /// </summary>
    private static IReadOnlyList<string> ParsePlatforms(string? raw)
    {
        return String.IsNullOrWhiteSpace(raw)
            ? ["Prod02", "Prod03", "Prod05", "Prod06"]
            : raw
                .Split(',')
                .Select(p => p.Trim())
                .Where(p => !String.IsNullOrWhiteSpace(p))
                .ToList();
    }

    /// <summary>
    /// Reads comma-separated platform=tenant pairs and lowercases both sides. For "Prod02=ShopA,
    /// prod03=a=b, x" only ("prod02", "shopa") is kept, because the second entry splits into three
    /// parts and the third into one. Null or blank input gives an empty list.
    /// </summary>
    private static List<(string Platform, string Tenant)> ParseSkipList(string? raw)
    {
        var result = new List<(string Platform, string Tenant)>();
        if (String.IsNullOrWhiteSpace(raw)) return result;
        foreach (string entry in raw.Split(','))
        {
            string[] parts = entry.Trim().Split('=');
            if (parts.Length == 2 && !String.IsNullOrWhiteSpace(parts[0]) && !String.IsNullOrWhiteSpace(parts[1]))
                result.Add((parts[0].Trim().ToLowerInvariant(), parts[1].Trim().ToLowerInvariant()));
        }
        return result;
    }

    private static void StampSyncedAt(DataTable table, DateTimeOffset syncedAt)
    {
        foreach (DataRow dr in table.Rows)
            dr["synced_at"] = syncedAt;
    }

    /// <summary>
    /// Runs a statement that returns no rows, with a default command timeout of 60 s; every call in
    /// this class uses that default.
    /// </summary>
    private static void Execute(SqlConnection conn, string sql, int timeoutSeconds = 60)
    {
        using var cmd = new SqlCommand(sql, conn) { CommandTimeout = timeoutSeconds };
        cmd.ExecuteNonQuery();
    }
}
