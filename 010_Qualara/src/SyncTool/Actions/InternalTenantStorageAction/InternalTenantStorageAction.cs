/*
 * Measures used and reserved space per schema in every online module database of each configured
 * platform, and appends the results to dbo.storage_tenant_db in Azure SQL. One UTC time, cut to
 * whole seconds, marks the whole run. For each platform, a connection on master reads a
 * schema-to-tenant map, lists the module databases by name prefix, and switches into each one to
 * run the size query. Rows collect in one DataTable per platform, which is bulk-written before the
 * next platform starts. A SqlException in one database is recorded and the loop goes on.
 */
using System.Data;
using System.Diagnostics;
using System.Threading;
using Microsoft.Data.SqlClient;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.OleDbConnector;
using Qualara.SyncTool.Sync.BaseClasses;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.Actions.InternalTenantStorageAction;

public class InternalTenantStorageAction : BaseAction
{
    /// <summary>
    /// Parameter names shared by GetParameters and the setting lookups, so both use the same keys.
    /// </summary>
    private const string MisaviaConnectionString = "MisaviaConnectionString";
    private const string AzureSqlConnectionString = "AzureSqlConnectionString";
    private const string Platforms = "Platforms";

    /// <summary>
    /// Created only when absent, never altered. Since measured_at is fixed per run, the key repeats
    /// only if a platform is listed twice. For example, "Prod02,prod02" writes the same prod02 keys
    /// twice, and the second bulk write fails on the primary key.
    /// </summary>
    private const string CreateTable = @"
IF OBJECT_ID('dbo.storage_tenant_db', 'U') IS NULL
CREATE TABLE dbo.storage_tenant_db (
    measured_at  DATETIME2(0)  NOT NULL,   -- UTC; one value per run
    platform     VARCHAR(10)   NOT NULL,   -- prod02 / prod03 / prod05 / prod06
    module       NVARCHAR(40)  NOT NULL,   -- the module database (Inventory, PoS …)
    schema_name  NVARCHAR(128) NOT NULL,   -- Tenant_21, dbo …
    tenant       NVARCHAR(100) NULL,       -- the tenant's domain name; NULL for a shared schema
    used_mb      DECIMAL(18,2) NOT NULL,
    reserved_mb  DECIMAL(18,2) NOT NULL,
    CONSTRAINT PK_storage_tenant_db PRIMARY KEY (measured_at, platform, module, schema_name)
);";

    /// <summary>
    /// Used and reserved space of the current database, summed per schema. LOB allocation units
    /// (type = 2) belong to the partition, all others to the hobt.
    /// </summary>
    private const string SizePerSchema = @"
SELECT s.name, SUM(a.used_pages) * 8 / 1024.0, SUM(a.total_pages) * 8 / 1024.0
FROM sys.allocation_units a
JOIN sys.partitions p ON a.container_id = CASE WHEN a.type = 2 THEN p.partition_id ELSE p.hobt_id END
JOIN sys.objects o ON o.object_id = p.object_id
JOIN sys.schemas s ON s.schema_id = o.schema_id
WHERE o.is_ms_shipped = 0
GROUP BY s.name";

    public InternalTenantStorageAction(ModelController modelController)
        : base(modelController)
    {
        SupportExecute = true;
        RequiresDirectDatabaseAccess = true;
    }

    public override string ActionName => "Internal Tenant Storage";

    public override string GetLocalizedActionName() => ActionName;

    public override List<ParameterInfo> GetParameters()
    {
        List<ParameterInfo> parameterInfos = base.GetParameters();
        parameterInfos.AddRange(new[]
        {
            new ParameterInfo { ParameterName = MisaviaConnectionString, ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = AzureSqlConnectionString, ParameterValue = "", SupportOverwrite = false },
            new ParameterInfo { ParameterName = Platforms, ParameterValue = "Prod02,Prod03,Prod05,Prod06" },
        });
        return parameterInfos;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        base.ProcessInternal(cancellationToken);

        StepSettings settings = Model.Settings.ActiveStepSettings;
        string misaviaConnectionString = settings.GetParameterValue(MisaviaConnectionString);
        string azureSqlConnectionString = settings.GetParameterValue(AzureSqlConnectionString);
        if (string.IsNullOrWhiteSpace(misaviaConnectionString)) { Model.Errors.Add($"{MisaviaConnectionString} is required."); return; }
        if (string.IsNullOrWhiteSpace(azureSqlConnectionString)) { Model.Errors.Add($"{AzureSqlConnectionString} is required."); return; }

        string? platformsParameter = settings.GetParameterValue(Platforms);
        var platforms = (string.IsNullOrWhiteSpace(platformsParameter) ? "Prod02,Prod03,Prod05,Prod06" : platformsParameter)
            .Split(',').Select(it => it.Trim()).Where(it => it.Length > 0).ToList();

        // Dropping sub-second ticks makes the value match DATETIME2(0) exactly and gives every row
        // of the run the same measured_at: 12:30:05.734 becomes 12:30:05.
        DateTime measuredAt = DateTime.UtcNow;
        measuredAt = new DateTime(measuredAt.Year, measuredAt.Month, measuredAt.Day, measuredAt.Hour, measuredAt.Minute,
            measuredAt.Second, DateTimeKind.Utc);
        EnsureTable(azureSqlConnectionString);

        using var heartbeat = new WatchdogHeartbeatPump(Model.OpId, TimeSpan.FromSeconds(60));
        int written = 0;
        // Sums reserved megabytes of rows that have a tenant. It is divided by 1024 only in the
        // final message, so 2560 MB is reported as 2.5 GB.
        decimal tenantGb = 0;
        foreach (string platform in platforms)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A fresh table per platform means each platform is stored before the next is read, so
            // an exception escaping a later platform leaves the earlier ones written.
            DataTable table = NewTable();
            // The catalog is forced to master, so the sys.databases query and the three-part
            // tenant query work whatever catalog the setting names. The connection is closed at
            // the end of each iteration.
            using var conn = new SqlConnection(new SqlConnectionStringBuilder(misaviaConnectionString) { InitialCatalog = "master" }.ConnectionString);
            conn.Open();
            Dictionary<string, string> tenants = TenantNames(conn, platform);
            // Module databases are named Qualara#platform#master#module; the module name is
            // whatever follows this prefix.
            string databasePrefix = $"Qualara#{platform}#master#";
            var databases = Query(conn, $"SELECT name FROM sys.databases WHERE name LIKE '{databasePrefix.Replace("'", "''")}%' AND state_desc = 'ONLINE' ORDER BY name", 60)
                .Select(it => (string)it[0]).ToList();
            AddToJobResult($"{platform}: {tenants.Count} tenants, {databases.Count} module databases.");
            foreach (string database in databases)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // The module is whatever follows the prefix, so a database named with the prefix
                // plus Inventory gives module Inventory.
                string module = database[databasePrefix.Length..];
                var timer = Stopwatch.StartNew();
                try
                {
                    // Reuses the one connection, which is allowed because Query has already closed
                    // its reader. Query returns rows only after reading all of them, so a failure
                    // here or in the size query adds no rows for this database.
                    conn.ChangeDatabase(database);
                    // Allows up to 1800 s per database. Sizes come from 8 KB pages: 1280 used
                    // pages give 1280 * 8 / 1024 = 10 MB.
                    foreach (object[] row in Query(conn, SizePerSchema, 1800))
                    {
                        string schema = (string)row[0];
                        // A schema with no entry in the tenant map gets DBNull as its tenant.
                        // Sizes are rounded to two places to match DECIMAL(18,2).
                        table.Rows.Add(measuredAt, platform.ToLowerInvariant(), module, schema,
                            tenants.TryGetValue(schema, out string? tenant) ? tenant : DBNull.Value,
                            Math.Round(Convert.ToDecimal(row[1]), 2), Math.Round(Convert.ToDecimal(row[2]), 2));
                    }
                    AddToJobResult($"{platform} {module}: {timer.Elapsed.TotalSeconds:0} s");
                }
                catch (SqlException ex)
                {
                    Model.Errors.Add($"{platform} {module}: {ex.Message}");
                }
            }

            Write(azureSqlConnectionString, table);
            written += table.Rows.Count;
            tenantGb += table.AsEnumerable().Where(it => it["tenant"] != DBNull.Value).Sum(it => (decimal)it["reserved_mb"]);
            AddToJobResult($"{platform}: written ({table.Rows.Count} rows).");
        }

        AddToJobResult($"Done — {written} rows, {tenantGb / 1024:0.0} GB in tenant schemas, written to dbo.storage_tenant_db.");
    }

    private static void EnsureTable(string azure)
    {
        using var conn = new SqlConnection(azure);
        conn.Open();
        using var cmd = new SqlCommand(CreateTable, conn) { CommandTimeout = 60 };
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns without opening a connection when there are no rows. Otherwise it bulk-copies with a
    /// 600 s timeout, mapping columns by name.
    /// </summary>
    private static void Write(string azure, DataTable table)
    {
        if (table.Rows.Count == 0) return;
        using var conn = new SqlConnection(azure);
        conn.Open();
        using var bulk = new SqlBulkCopy(conn) { DestinationTableName = "dbo.storage_tenant_db", BulkCopyTimeout = 600 };
        foreach (DataColumn column in table.Columns) bulk.ColumnMappings.Add(column.ColumnName, column.ColumnName);
        bulk.WriteToServer(table);
    }

    /// <summary>
    /// The column names equal the destination columns, and their order matches the values passed to
    /// Rows.Add.
    /// </summary>
    private static DataTable NewTable() => new()
    {
        Columns =
        {
            { "measured_at", typeof(DateTime) }, { "platform", typeof(string) }, { "module", typeof(string) }, { "schema_name", typeof(string) },
            { "tenant", typeof(string) }, { "used_mb", typeof(decimal) }, { "reserved_mb", typeof(decimal) },
        },
    };

    /// <summary>
    /// Tenant schema → domain name, from Qualara#platform#master#ApplicationBuilder. When the names cannot be
    /// read, the error is recorded and the rows keep the schema only.
    /// </summary>
    private Dictionary<string, string> TenantNames(SqlConnection conn, string platform)
    {
        // Rows whose DomainName is not a string are dropped. Schema names match
        // case-insensitively, the first row returned per schema wins, and the domain is
        // lowercased. For example, ("Tenant_21", "Shop.Example") then ("tenant_21", "other") maps
        // tenant_21 to shop.example.
        try
        {
            return Query(conn, $"SELECT SchemaName, DomainName FROM [Qualara#{platform.Replace("]", "]]")}#master#ApplicationBuilder].dbo.Tenants WHERE SchemaName IS NOT NULL", 60)
                .Where(it => it[1] is string)
                .GroupBy(it => (string)it[0], StringComparer.OrdinalIgnoreCase)
                .ToDictionary(it => it.Key, it => ((string)it.First()[1]).ToLowerInvariant(), StringComparer.OrdinalIgnoreCase);
        }
        catch (SqlException ex)
        {
            Model.Errors.Add($"{platform}: tenant names not read ({ex.Message}); the rows keep the schema only.");
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }
    }

    private static List<object[]> Query(SqlConnection conn, string sql, int timeoutSeconds)
    {
        // Copies every row into its own object array, with DBNull kept as is, and disposes the
        // reader before returning, so the connection can run the next command.
        using var cmd = new SqlCommand(sql, conn) { CommandTimeout = timeoutSeconds };
        using var reader = cmd.ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }
}
