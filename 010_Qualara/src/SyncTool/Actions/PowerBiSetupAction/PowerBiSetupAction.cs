/*
 * Builds the PowerBI Sync destination database in a fixed order. It checks the inputs, then
 * creates the database through master if it is absent. Next it opens the new database once so it
 * is online, and has AzureSqlInitializer optionally drop everything and then ensure the schema.
 * After that it removes five retired ml_ tables and optionally truncates all data. Input problems
 * go to Model.Errors and end the run quietly, while SQL exceptions are not caught here.
 */
using System.Data.Common;
using Qualara.Core.Contract.Logging;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Actions.PowerBiSyncAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Actions.PowerBiSetupAction
{
    /// <summary>
    /// Creates the PowerBI Sync destination database on an Azure SQL server and builds its schema.
    /// Run it once per customer, with that server's SQL admin credentials.
    ///
    /// Database creation runs against master, so the credentials need permission to CREATE DATABASE there
    /// (typically the server admin login). If the database already exists, its schema is ensured idempotently.
    /// </summary>
    public class PowerBiSetupAction : BaseAction
    {
        public override string ActionName { get; } = "PowerBI Setup";

        public PowerBiSetupAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            RequiresDirectDatabaseAccess = true;
        }

        public override string GetLocalizedActionName()
        {
            return ActionName;
        }

        /// <summary>
        /// Adds eight setup parameters to the base list; the boolean ones default to the string
        /// "false" and are read back with GetBooleanParameterValue.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var parameters = base.GetParameters();
            parameters.AddRange(new[]
            {
                new ParameterInfo { ParameterName = "SqlServer", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "SqlAdminUser", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "SqlAdminPassword", ParameterValue = "", SupportOverwrite = false },
                new ParameterInfo { ParameterName = "DatabaseName", ParameterValue = "PowerBiSync" },
                new ParameterInfo { ParameterName = "ElasticPool", ParameterValue = "" },
                new ParameterInfo { ParameterName = "TrustServerCertificate", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "DropAndRecreate", ParameterValue = "false" },
                new ParameterInfo { ParameterName = "ResetAllData", ParameterValue = "false" }
            });
            return parameters;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            var step = Model.Settings.ActiveStepSettings;

            var server = step.GetParameterValue("SqlServer");
            var user = step.GetParameterValue("SqlAdminUser");
            var password = step.GetParameterValue("SqlAdminPassword");
            var dbName = step.GetParameterValue("DatabaseName");
            // A missing ElasticPool becomes "", so the later Length checks need no null test and
            // an empty value means "no pool".
            var elasticPool = step.GetParameterValue("ElasticPool") ?? "";
            var trustServerCertificate = step.GetBooleanParameterValue("TrustServerCertificate");
            var dropAndRecreate = step.GetBooleanParameterValue("DropAndRecreate");
            var resetAllData = step.GetBooleanParameterValue("ResetAllData");

            // ValidateInputs checks every input before returning, so a run with several bad values
            // reports all of them at once.
            if (!ValidateInputs(server, user, password, dbName, elasticPool)) return;

            // The two connection strings differ only in the initial catalog; CREATE DATABASE has
            // to run against master because the target database may not exist yet.
            var masterConnStr = BuildConnectionString(server, "master", user, password, trustServerCertificate);
            var dbConnStr = BuildConnectionString(server, dbName, user, password, trustServerCertificate);

            AddToJobResult($"Connecting to {server}...");
            EnsureDatabase(masterConnStr, dbName, elasticPool, cancellationToken);
            AddToJobResult(elasticPool.Length == 0 ? $"Database '{dbName}' ready." : $"Database '{dbName}' ready (elastic pool '{elasticPool}').");

            // Azure SQL can pause a serverless/elastic-pool database after its idle timeout; the first
            // connection may start it and fail with "... is currently not available." (40613). Wait for
            // it to come online before creating/dropping tables.
            AddToJobResult("Ensuring database is online...");
            // The connection is only opened, through SqlResilience's waiting logic, and then
            // disposed; its job is to bring the database online before the schema work.
            using (var warmup = new SqlConnection(dbConnStr))
                SqlResilience.Open(warmup, AddToJobResult, cancellationToken);

            // The source connection string is left empty; only the Azure SQL connection, logger
            // and progress callback are passed to the initializer.
            var initializer = new AzureSqlInitializer(new PowerBiSyncContext
            {
                AzureSqlConnectionString = dbConnStr,
                SaperaConnectionString = "",
                Logger = Model.Logger,
                ReportProgress = AddToJobResult
            });

            // DropAll runs before EnsureSchema, so a drop-and-recreate run ends with a freshly
            // built schema rather than no tables.
            if (dropAndRecreate)
            {
                AddToJobResult("Dropping all tables...");
                initializer.DropAll();
                AddToJobResult("Tables dropped.");
            }

            AddToJobResult("Creating tables and indexes...");
            initializer.EnsureSchema();
            // Runs after EnsureSchema on every setup, so the retired ml_ tables are removed
            // whether or not the database is new.
            DropRemovedMlTables(dbConnStr);
            AddToJobResult("Schema ready.");

            // Skipped when DropAndRecreate is set, because the tables were just dropped and
            // rebuilt.
            if (resetAllData && !dropAndRecreate)
            {
                AddToJobResult("Resetting all synced data — next sync run will be a full re-sync...");
                initializer.TruncateAll();
                AddToJobResult("Data reset complete.");
            }
        }

        private static void DropRemovedMlTables(string connectionString)
        {
            // A plain Open is used here; by this point the warmup connection has already waited
            // for the database to come online.
            using var conn = new SqlConnection(connectionString);
            conn.Open();
            // DROP TABLE IF EXISTS lets this batch run repeatedly without failing when the tables
            // are already gone.
            using var cmd = new SqlCommand(
                "DROP TABLE IF EXISTS ml_pricing_suggestions;\r\n" +
                "DROP TABLE IF EXISTS ml_pricing_product_metrics;\r\n" +
                "DROP TABLE IF EXISTS ml_pricing_model_runs;\r\n" +
                "DROP TABLE IF EXISTS ml_restock_suggestions;\r\n" +
                "DROP TABLE IF EXISTS ml_restock_model_runs;", conn);
            cmd.ExecuteNonQuery();
        }

        private void EnsureDatabase(string masterConnStr, string dbName, string elasticPool, CancellationToken cancellationToken)
        {
            // With ElasticPool "pool1" the clause becomes " ( SERVICE_OBJECTIVE = ELASTIC_POOL (
            // name = [pool1] ) )"; with "" the database gets the server's default placement.
            var poolClause = elasticPool.Length == 0
                ? ""
                : $" ( SERVICE_OBJECTIVE = ELASTIC_POOL ( name = [{elasticPool}] ) )";
            // The sys.databases check makes this idempotent, and an existing database is left
            // untouched, including its pool assignment.
            var sql = $"IF NOT EXISTS (SELECT 1 FROM sys.databases WHERE name = N'{dbName}') CREATE DATABASE [{dbName}]{poolClause}";

            using var master = new SqlConnection(masterConnStr);
            SqlResilience.Open(master, AddToJobResult, cancellationToken);
            using var cmd = new SqlCommand(sql, master);
            cmd.CommandTimeout = 300; // CREATE DATABASE on Azure SQL can exceed the 30s default
            cmd.ExecuteNonQuery();
        }

        private bool ValidateInputs(string server, string user, string password, string dbName, string elasticPool)
        {
            bool valid = true;
            if (string.IsNullOrWhiteSpace(server)) { Model.Errors.Add("SqlServer is required."); valid = false; }
            if (string.IsNullOrWhiteSpace(user)) { Model.Errors.Add("SqlAdminUser is required."); valid = false; }
            if (string.IsNullOrWhiteSpace(password)) { Model.Errors.Add("SqlAdminPassword is required."); valid = false; }
            if (string.IsNullOrWhiteSpace(dbName)) { Model.Errors.Add("DatabaseName is required."); valid = false; }
            // Database name and elastic pool are spliced into DDL/USE statements directly: restrict them to a safe character set.
            if (!System.Text.RegularExpressions.Regex.IsMatch(dbName ?? "", @"^[\w\-]+$")) { Model.Errors.Add($"DatabaseName may only contain letters, digits, underscores and hyphens: '{dbName}'."); valid = false; }
            // An empty ElasticPool is skipped here, since it means no pool.
            if (elasticPool.Length > 0 && !System.Text.RegularExpressions.Regex.IsMatch(elasticPool, @"^[\w\-]+$")) { Model.Errors.Add($"ElasticPool may only contain letters, digits, underscores and hyphens: '{elasticPool}'."); valid = false; }
            return valid;
        }

        private static string BuildConnectionString(string server, string database, string user, string password, bool trustServerCertificate)
        {
            // Any comma in the server is taken as an explicit port; otherwise the default SQL port
            // is appended, e.g. "sql1" becomes "sql1,1433" while "sql1,14330" is kept. Encryption
            // is always on, and only certificate validation follows the TrustServerCertificate
            // parameter.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = server.Contains(",") ? server : server + ",1433",
                InitialCatalog = database,
                UserID = user,
                Password = password,
                Encrypt = true,
                TrustServerCertificate = trustServerCertificate,
                ConnectTimeout = 60
            };
            return builder.ConnectionString;
        }
    }
}
