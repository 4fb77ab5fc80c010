/*
 * Implements the SQL source provider by running every database operation through an out-of-process
 * OLE DB worker client. Each operation opens its own OleDbWorkerClient, which is disposed when the
 * call ends or, for streamed rows, when enumeration ends. PopulateRawInput fills a preview table.
 * FillInputSourceTable and LoadInputSourceViaReader fill the model's input table through
 * FillDataTableFromWorker, which reads rows from StreamRows. Statements that contain tenant
 * placeholders run once per schema returned by GetTenantSchemas, split into batches on GO lines.
 * Long calls pass a keep-alive that heartbeats the watchdog for the model's operation id.
 */
using System.Data;
using System.Diagnostics;
using SyncTool.Sync.BaseClasses;
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Extensions;
using Qualara.OleDbWorker.Client;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;

namespace Qualara.SyncTool.OleDbConnector;

/// <summary>
/// OLE DB source provider that runs all driver work through the OLE DB worker process.
/// </summary>
public sealed class OleDbSourceProvider : ISqlSourceProvider
{
    /// <summary>Resolved path of the worker executable.</summary>
    public static string WorkerPath => OleDbWorkerLocation.ResolvedPath;

    /// <summary>True when the worker executable is available.</summary>
    public static bool IsWorkerAvailable => OleDbWorkerLocation.IsAvailable;

    /// <summary>
    /// The skip count and optional chunk size go to OleDbDataRetriever unchanged, and that class
    /// does all the import reading.
    /// </summary>
    public IDataRetriever<TResult> CreateImportRetriever<TResult>(
        ModelController modelController,
        string query,
        int skipNumberOfRows,
        int? chunkSize)
        where TResult : new()
    {
        return new OleDbDataRetriever<TResult>(modelController, query, skipNumberOfRows, chunkSize);
    }

    public void EnsureSourceSchemaFile(ModelController mc)
    {
        var schemaIniManager = new SchemaIniManager(mc.Logger);
        mc.Logger.Debug("SchemaIniManager.UpdateSchemaFileIfNeeded - start");

        var step = Stopwatch.StartNew();
        // SchemaIniManager changes nothing unless the step is CSV with an existing directory, so
        // calling this for other sources is harmless.
        schemaIniManager.UpdateSchemaFileIfNeeded(mc.Model.Settings.ActiveStepSettings);
        step.Stop();

        mc.Logger.Debug($"SchemaIniManager.UpdateSchemaFileIfNeeded - done in {step.ElapsedMilliseconds} ms");
    }

    /// <summary>
    /// Fills stuffToDisplay with a preview and returns false only when no query text results. With
    /// fetchData false only column names are added. With it true, file mode adds up to 1000 rows
    /// and a configured query adds every row it returns. Columns.Add throws if a name is already in
    /// the table, so the table should arrive without columns.
    /// </summary>
    public bool PopulateRawInput(ModelController mc, DataTable stuffToDisplay, bool fetchData)
    {
        var activeConnectionString = mc.GetActiveConnectionString();

        // schema.ini has to match the step settings before the text driver reads the CSV, so it is
        // refreshed before any query is built or run.
        EnsureSourceSchemaFile(mc);
        mc.Logger.Debug("BuildRawInputSource - step 3");

        string? query;
        if (mc.Settings.ActiveStepSettings.FileMode)
        {
            if (mc.Settings.ActiveStepSettings.FileType == FileType.CSV)
            {
                // The file name is used as the table name in the SELECT below.
                mc.Model.TableName = mc.Settings.ActiveStepSettings.FileName;
            }
            else
            {
                // May set mc.Model.TableName to the sheet chosen from the worker's table list.
                ResolveExcelSheet(mc, activeConnectionString);
            }

            // TOP 1 is enough when only column names are needed. The brackets quote the table name
            // so that spaces or $ in it are accepted.
            query = fetchData
                ? $"SELECT TOP 1000 * FROM [{mc.Model.TableName}]"
                : $"SELECT TOP 1 * FROM [{mc.Model.TableName}]";
        }
        else
        {
            query = mc.ReplaceParameterValues(mc.Settings.ActiveStepSettings.Query);
        }

        // Only the configured-query branch can produce blank text here.
        if (string.IsNullOrWhiteSpace(query))
        {
            return false;
        }

        DateTimeOffset currentExecution = DateTimeOffset.Now;
        var registryKey = "SyncToolLatestExecution" + mc.Settings.ActiveStepSettings.Guid.ToString();
        // The last run time is stored per step GUID under the definition, tenant and
        // organizational unit. DateTimeOffset.MinValue is used when none is stored, and
        // SetParameters then substitutes both times into the query.
        var lastExecution = Registry.GetDateTimeOffset(mc.Settings.DefinitionIdentifier, mc.ActiveSessionInfo.Tenant, mc.ActiveSessionInfo.OrganizationalUnit, registryKey) ?? DateTimeOffset.MinValue;
        query = ModelController.SetParameters(query, lastExecution, currentExecution);

        // Stream from the worker: columns are created from the first row, rows are
        // appended one by one. fetchData=false reads only the column names.
        var step = Stopwatch.StartNew();
        // This single client serves both branches and is disposed when the method returns.
        using var worker = new OleDbWorkerClient(mc.Logger, WorkerPath);
        if (!fetchData)
        {
            mc.Logger.Debug("[WORKER] ReadColumns (schema-only)");
            foreach (var col in worker.ReadColumns(
                activeConnectionString,
                query,
                connectDeadlineSec: 60,
                executeDeadlineSec: 60,
                cancel: CancellationToken.None,
                keepAlive: () => WatchdogRunner.Heartbeat(mc.Model.OpId)))
            {
                stuffToDisplay.Columns.Add(col, typeof(object));
            }
        }
        else
        {
            var columnsCreated = false;
            // Unlike StreamRows, this passes a 60 s first deadline, a fixed 120 s execute deadline
            // and no cancellation token.
            foreach (var row in worker.Stream(
                activeConnectionString,
                query,
                60,
                120,
                60,
                250,
                CancellationToken.None,
                () => WatchdogRunner.Heartbeat(mc.Model.OpId)))
            {
                // Columns come from the first row's field names, so a query with no rows leaves
                // the table with no columns and no rows.
                if (!columnsCreated)
                {
                    for (var i = 0; i < row.FieldCount; i++)
                    {
                        stuffToDisplay.Columns.Add(row.GetName(i), typeof(object));
                    }

                    columnsCreated = true;
                }

                var dataRow = stuffToDisplay.NewRow();
                for (var i = 0; i < row.FieldCount; i++)
                {
                    // Values are set by position, which relies on the columns being exactly those
                    // created from the first row.
                    dataRow[i] = row.IsDBNull(i) ? DBNull.Value : row.GetValue(i);
                }

                stuffToDisplay.Rows.Add(dataRow);
            }
        }

        step.Stop();
        mc.Logger.Debug($"[WORKER] PopulateRawInput completed in {step.ElapsedMilliseconds} ms; rows={stuffToDisplay.Rows.Count}");
        return true;
    }

    /// <summary>
    /// Chooses the Excel sheet to read. Only table names that are non-empty, contain $ and do not
    /// contain xlnm# are kept, and if none remain it throws. A TableName that is still in the list
    /// is kept. Otherwise a single candidate is used directly, and with several the OnTabResolver
    /// callback chooses, falling back to the first. Example: candidates Data$ and Info$, an empty
    /// TableName and no resolver give Data$.
    /// </summary>
    private static void ResolveExcelSheet(ModelController mc, string activeConnectionString)
    {
        using var worker = new OleDbWorkerClient(mc.Logger, WorkerPath);
        mc.Logger.Debug("[WORKER] ListTables (discover sheets)");
        var sheetNames = worker.ListTables(activeConnectionString, 60,
            cancel: CancellationToken.None, keepAlive: () => WatchdogRunner.Heartbeat(mc.Model.OpId))
            .Where(name => !string.IsNullOrEmpty(name)
                           && name.Contains("$", StringComparison.Ordinal)
                           && !name.Contains("xlnm#", StringComparison.Ordinal))
            .ToList();

        if (sheetNames.Count == 0)
        {
            throw new InvalidOperationException("No Excel sheets available (no matching TABLE_NAME).");
        }

        if (string.IsNullOrEmpty(mc.Model.TableName) || !sheetNames.Contains(mc.Model.TableName))
        {
            mc.Model.TableName = sheetNames.Count > 1
                ? (mc.Model.OnTabResolver != null ? mc.Model.OnTabResolver.Invoke(sheetNames) : sheetNames[0])
                : sheetNames[0];
        }
    }

    /// <summary>
    /// Fills the model's input table without clearing it, so all rows are appended. A query
    /// containing .&lt;tenant&gt;. runs once per tenant schema: for schema Tenant_A,
    /// db.&lt;tenant&gt;.Orders becomes db.Tenant_A.Orders. Each GO batch runs separately. A
    /// failure stops the remaining batches of that schema, adds a warning and moves on to the next
    /// schema. Status columns are added only in the plain branch, and custom expressions are
    /// processed afterwards in both branches.
    /// </summary>
    public void FillInputSourceTable(ModelController mc, string query)
    {
        mc.Logger.Debug("ENTER FillInputSourceTable(query)");
        var connectionString = mc.GetActiveConnectionString();
        var inputSourceDataSet = mc.Model.InputSourceDataTable;

        if (query.Contains(".<tenant>.", StringComparison.Ordinal))
        {
            var schemaNames = GetTenantSchemas(mc.Logger, connectionString);
            foreach (var schemaName in schemaNames)
            {
                try
                {
                    var message = $"Applying script in {schemaName}";
                    mc.Logger.Debug(message);
                    mc.SelectedAction.AddToJobResult(message);
                    var schemaQuery = query.Replace(".<tenant>.", "." + schemaName + ".");
                    foreach (var sql in SplitOnGo(schemaQuery))
                    {
                        // Blank pieces, such as the text after a trailing GO, are skipped.
                        if (!sql.Trim().Equals(string.Empty))
                        {
                            FillDataTableFromWorker(mc, connectionString, sql, inputSourceDataSet);
                        }
                    }
                }
                catch (Exception ex)
                {
                    mc.AddWarning(ex.ToString());
                }
            }
        }
        else
        {
            mc.AddStatusColumns(inputSourceDataSet);
            mc.SelectedAction.AddToJobResult("Query; " + query);
            FillDataTableFromWorker(mc, connectionString, query, inputSourceDataSet);
        }

        mc.AddRemoteColumnAndProcessCustomExpressions(inputSourceDataSet);
    }

    /// <summary>
    /// Unlike FillInputSourceTable, this clears the rows first and adds no status columns or custom
    /// expressions. A null, zero or negative timeout becomes 120 s. Clear keeps the existing
    /// columns, so the first row adds only the columns that are missing.
    /// </summary>
    public void LoadInputSourceViaReader(ModelController mc, string query, int? commandTimeoutSeconds)
    {
        mc.Logger.Debug("ENTER LoadInputSourceViaReader(query)");
        var connectionString = mc.GetActiveConnectionString();
        int timeout = commandTimeoutSeconds is > 0 ? commandTimeoutSeconds.Value : 120;
        var dataTable = mc.Model.InputSourceDataTable;
        dataTable.Clear();

        FillDataTableFromWorker(mc, connectionString, query, dataTable, timeout);

        mc.Logger.Debug($"[WORKER] LoadInputSourceViaReader - ok; rows={dataTable.Rows.Count}");
    }

    /// <summary>
    /// Failures are recorded on the model rather than thrown, including a failed tenant schema
    /// lookup.
    /// </summary>
    public void ExecuteNonQuery(ModelController mc, string query)
    {
        try
        {
            var connectionString = mc.GetActiveConnectionString();

            // ".." placeholders are expanded per tenant schema.
            if (query.Contains("..", StringComparison.Ordinal))
            {
                ExecuteStatementForEachSchema(mc, connectionString, query);
            }
            else
            {
                ExecuteStatement(mc, connectionString, query);
            }
        }
        catch (Exception ex)
        {
            mc.Model.AddError(ex);
        }
    }

    /// <summary>
    /// Cancellation follows the model's token here, whereas the preview and schema lookup pass
    /// None. The affected-row count is only logged.
    /// </summary>
    private static void ExecuteStatement(ModelController mc, string connectionString, string query)
    {
        using var worker = new OleDbWorkerClient(mc.Logger, WorkerPath);
        var stopwatch = Stopwatch.StartNew();
        mc.Logger.Debug("[WORKER] ExecuteNonQuery - start");

        int rowsEffected = worker.ExecuteNonQuery(connectionString, query,
            connectDeadlineSec: 120,
            executeDeadlineSec: 120,
            cancel: mc.Model.CancellationToken,
            keepAlive: () => WatchdogRunner.Heartbeat(mc.Model.OpId));

        stopwatch.Stop();
        mc.Logger.Debug($"[WORKER] ExecuteNonQuery - ok in {stopwatch.ElapsedMilliseconds} ms. Rows effected {rowsEffected}");
    }

    /// <summary>
    /// Every .. becomes .schema., so for schema Tenant_A, Db..Orders becomes Db.Tenant_A.Orders.
    /// Each GO batch has its own try. A failing batch adds two errors, the translated exception and
    /// the statement cut to 4096 characters, and the remaining batches and schemas still run.
    /// </summary>
    private static void ExecuteStatementForEachSchema(ModelController mc, string connectionString, string query)
    {
        var schemaNames = GetTenantSchemas(mc.Logger, connectionString);

        foreach (string schemaName in schemaNames)
        {
            mc.Logger.Debug("Applying script in " + schemaName);
            string schemaQuery = query.Replace("..", "." + schemaName + ".");

            foreach (var sql in SplitOnGo(schemaQuery))
            {
                if (!sql.Trim().Equals(string.Empty))
                {
                    try
                    {
                        ExecuteStatement(mc, connectionString, sql);
                    }
                    catch (Exception exception)
                    {
                        mc.AddError(string.Format(Resource.ErrApplyScript, schemaName, ExceptionTranslator.ToExceptionTranslatorString(exception)));
                        mc.AddError(string.Format(Resource.ErrSqlStatement, sql.Truncate(4096)));
                    }
                }
            }

            mc.Logger.Debug("Applying script completed");
        }
    }

    /// <summary>
    /// The sequence is lazy: the worker starts only when the caller enumerates it, without a
    /// keep-alive or cancellation, and logs to a new NLog logger.
    /// </summary>
    public IEnumerable<IDataRecord> ExecuteReader(string connectionString, string query)
    {
        return StreamRows(new Qualara.Core.Logging.NLog.NlogLogger(), connectionString, query,
            keepAlive: null, CancellationToken.None);
    }

    /// <summary>
    /// Tries countQueries in order and returns the first count that succeeds, or -1. A candidate
    /// containing .. ends the search at once with -1. One result row returns its first column. Any
    /// other number of rows returns the row count, not the sum: rows 5 and 7 give 2, a single row
    /// 42 gives 42, and no rows give 0.
    /// </summary>
    public int GetSourceCount(ModelController mc, string query, IReadOnlyList<string> countQueries)
    {
        var connectionString = mc.GetActiveConnectionString();

        string? querySql = null;
        Exception? lastError = null;

        foreach (var countQuery in countQueries)
        {
            if (countQuery.Contains("..", StringComparison.Ordinal))
            {
                return -1;
            }

            querySql = countQuery;

            try
            {
                int count = 0;
                int rows = 0;
                foreach (var row in StreamRows(mc.Logger, connectionString, countQuery,
                    keepAlive: () => WatchdogRunner.Heartbeat(mc.Model.OpId), mc.Model.CancellationToken))
                {
                    // A first column that cannot be read as Int32 throws, and the catch then moves
                    // to the next candidate.
                    count += row.GetInt32(0);
                    rows++;
                }

                int value = rows == 1 ? count : rows;
                mc.Logger.Debug($"Query: {query} Count query: {countQuery} Rows: {value} ({count})({rows}) ");
                return value;
            }
            catch (Exception ex)
            {
                // Cancellation is rethrown so that a cancelled run is not treated as a rejected
                // candidate.
                if (mc.Model.CancellationToken.IsCancellationRequested)
                {
                    throw;
                }

                // A query that cannot yield a count must not stop the run;
                // try the next candidate count query instead.
                lastError = ex;
                mc.Logger.Debug($"Count query rejected, trying the next candidate: {countQuery} — {ex.Message}");
            }
        }

        // Errors are added once, after every candidate has failed, naming the last SQL tried and
        // its exception. An empty candidate list adds nothing.
        if (lastError is not null)
        {
            mc.AddError(string.Format(Resource.ErrQueryFailed, query, querySql));
            mc.AddError(lastError);
        }

        return -1;
    }

    /// <summary>
    /// Runs one SQL text in the OLE DB worker process and streams its rows.
    /// </summary>
    private static IEnumerable<IDataRecord> StreamRows(
        ILog logger,
        string connectionString,
        string query,
        Action? keepAlive,
        CancellationToken cancel,
        int execTimeoutSec = 120)
    {
        // Inside an iterator the using scope lasts as long as enumeration, so the worker is
        // disposed when the caller finishes or disposes the enumerator.
        using var worker = new OleDbWorkerClient(logger, WorkerPath);
        foreach (var row in worker.Stream(
            connectionString,
            query,
            120,
            execTimeoutSec,
            60,
            250,
            cancel,
            keepAlive))
        {
            yield return row;
        }
    }

    /// <summary>
    /// Streams a query through the worker and fills a DataTable, creating missing
    /// columns from the field names of the first row.
    /// </summary>
    private static void FillDataTableFromWorker(
        ModelController mc,
        string connectionString,
        string query,
        DataTable target,
        int execTimeoutSec = 120)
    {
        // Columns are checked against the target first, so rows can be appended to a table that
        // already has columns, such as status columns or earlier tenant batches.
        var columnsCreated = false;
        foreach (var row in StreamRows(mc.Logger, connectionString, query,
            keepAlive: () => WatchdogRunner.Heartbeat(mc.Model.OpId), mc.Model.CancellationToken,
            execTimeoutSec))
        {
            if (!columnsCreated)
            {
                for (var i = 0; i < row.FieldCount; i++)
                {
                    var columnName = row.GetName(i);
                    if (!target.Columns.Contains(columnName))
                    {
                        target.Columns.Add(columnName, typeof(object));
                    }
                }

                columnsCreated = true;
            }

            var dataRow = target.NewRow();
            for (var i = 0; i < row.FieldCount; i++)
            {
                // Assigning by name lets the target have a different column order and extra
                // columns. Extra columns stay null in new rows.
                dataRow[row.GetName(i)] = row.IsDBNull(i) ? DBNull.Value : row.GetValue(i);
            }

            target.Rows.Add(dataRow);
        }
    }

    /// <summary>
    /// Runs without keep-alive or cancellation and expects a string in the first column.
    /// </summary>
    private static List<string> GetTenantSchemas(ILog logger, string connectionString)
    {
        var schemaNames = new List<string>();
        foreach (var row in StreamRows(logger, connectionString,
            "SELECT name FROM sys.schemas where name like 'Tenant_%'",
            keepAlive: null, CancellationToken.None))
        {
            schemaNames.Add(row.GetString(0));
        }

        return schemaNames;
    }

    /// <summary>
    /// Splits only on lines that contain nothing but GO, in any case and with surrounding
    /// whitespace. Multiline makes ^ and $ match at line boundaries. GO inside a line, as in SELECT
    /// 1 GO or GOTO, does not split. The GO lines themselves are dropped from the pieces.
    /// </summary>
    private static IEnumerable<string> SplitOnGo(string sql)
    {
        return System.Text.RegularExpressions.Regex.Split(sql,
            @"^\s*GO\s*$",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase
            | System.Text.RegularExpressions.RegexOptions.Multiline
            | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);
    }
}
