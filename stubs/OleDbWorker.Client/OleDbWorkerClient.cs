// Stand-in for the OLE DB worker's client library (Qualara.OleDbWorker.Client, not in this repo), which the SyncTool's
// Windows helper (Qualara.SyncTool.Windows' OleDbConnector) calls: the same calls, run in this process through System.Data.OleDb (Windows only)
// rather than handed to the worker program.
using System.Data;
using System.Data.OleDb;
using System.Runtime.Versioning;
using Qualara.Core.Contract.Logging;

namespace Qualara.OleDbWorker.Client;

/// <summary>
/// Runs the SyncTool's OLE DB work: opens the connection (with retries), streams rows, reads the
/// columns of a query, lists the tables and runs statements. The work runs in this process through
/// System.Data.OleDb, so it works on Windows only; <c>workerPath</c> names the worker program that
/// <see cref="Qualara.SyncTool.Common.OleDbWorkerLocation"/> found and is only logged.
/// </summary>
[SupportedOSPlatform("windows")]
public sealed class OleDbWorkerClient : IDisposable
{
    private readonly ILog _log;
    private readonly string _workerPath;
    private OleDbConnection? _connection;

    public OleDbWorkerClient(ILog log, string workerPath)
    {
        _log = log;
        _workerPath = workerPath;
    }

    /// <summary>Streams the rows of <paramref name="command"/>; each record is valid until the next one is read.</summary>
    public IEnumerable<IDataRecord> Stream(string connectionString, string command, int connectAttempts, int connectBackoffStartMs,
        int connectBackoffMaxMs, int maxRetryDelayMs, CancellationToken cancel, Action? onHeartbeat, string? opId = null)
    {
        var connection = Open(connectionString, Math.Max(1, connectAttempts), connectBackoffStartMs, Math.Max(connectBackoffMaxMs, maxRetryDelayMs), cancel);
        _log.Debug($"[OleDbWorkerClient:{opId}] streaming ({_workerPath})");
        using var cmd = new OleDbCommand(command, connection) { CommandTimeout = 0 };
        using var registration = cancel.Register(cmd.Cancel);
        using var reader = cmd.ExecuteReader();
        while (reader.Read())
        {
            cancel.ThrowIfCancellationRequested();
            onHeartbeat?.Invoke();
            yield return reader;
        }
    }

    public IEnumerable<string> ReadColumns(string connectionString, string command, int connectDeadlineSec, int executeDeadlineSec,
        CancellationToken cancel, Action? keepAlive)
    {
        var connection = Open(connectionString, 1, 0, 0, cancel);
        using var cmd = new OleDbCommand(command, connection) { CommandTimeout = executeDeadlineSec };
        using var reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly);
        keepAlive?.Invoke();
        return Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
    }

    public IEnumerable<string> ListTables(string connectionString, int connectDeadlineSec, CancellationToken cancel, Action? keepAlive)
    {
        var connection = Open(connectionString, 1, 0, 0, cancel);
        var tables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
        keepAlive?.Invoke();
        return tables == null ? [] : tables.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"] as string ?? "").ToList();
    }

    public int ExecuteNonQuery(string connectionString, string command, int connectDeadlineSec, int executeDeadlineSec,
        CancellationToken cancel, Action? keepAlive)
    {
        var connection = Open(connectionString, 1, 0, 0, cancel);
        using var cmd = new OleDbCommand(command, connection) { CommandTimeout = executeDeadlineSec };
        using var registration = cancel.Register(cmd.Cancel);
        var rows = cmd.ExecuteNonQuery();
        keepAlive?.Invoke();
        return rows;
    }

    public void Dispose()
    {
        _connection?.Dispose();
        _connection = null;
    }

    private OleDbConnection Open(string connectionString, int attempts, int backoffStartMs, int backoffMaxMs, CancellationToken cancel)
    {
        Dispose();
        for (var attempt = 1; ; attempt++)
        {
            cancel.ThrowIfCancellationRequested();
            var connection = new OleDbConnection(connectionString);
            try
            {
                connection.Open();
                return _connection = connection;
            }
            catch (OleDbException ex) when (attempt < attempts)
            {
                connection.Dispose();
                _log.Warn($"OLE DB connect attempt {attempt} failed: {ex.Message}");
                Thread.Sleep(Math.Min(backoffStartMs << Math.Min(attempt - 1, 10), backoffMaxMs));
            }
        }
    }
}
