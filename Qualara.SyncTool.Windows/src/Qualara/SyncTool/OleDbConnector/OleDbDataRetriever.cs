using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Qualara.OleDbWorker.Client;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.OleDbConnector
{
    /// <summary>
    /// Streams rows from a worker process in chunks; one instance holds one open stream across
    /// Process calls and should be disposed.
    /// </summary>
    public class OleDbDataRetriever<TResult> : IDataRetriever<TResult>, IDisposable where TResult : new()
    {
        private readonly ModelController _modelController;
        private readonly string _query;
        private readonly int _skipNumberOfRows;
        private readonly int? _chunkSize;
        private readonly string _connectionString;

        private Model Model => _modelController.Model;

        // === Streaming state (persistent across Process() calls) ===
        private Qualara.OleDbWorker.Client.OleDbWorkerClient? _client;
        private IEnumerator<IDataRecord>? _enumerator;
        private CancellationToken _streamToken;
        private bool _streamInitialized;
        private bool _streamCompleted;
        /// <summary>
        /// Counts every row read, including skipped ones, so the skip offset applies across chunks.
        /// </summary>
        private int _seenAcrossCalls; // count of records seen from worker since start

        // Heartbeat stride to keep long chunk loops from tripping stalls
        private const int HeartbeatEveryNRows = 100;

        public IReadOnlyCollection<TResult> NotProcessedEntities { get; private set; } = Array.Empty<TResult>();

        public OleDbDataRetriever(ModelController modelController, string query, int skipNumberOfRows = 0, int? chunkSize = null)
        {
            _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));

            // Resolve ONCE at construction (if the pipeline switches connection, create a new instance).
            _connectionString = _modelController.GetActiveConnectionString();
            _query = _modelController.ReplaceParameterValues(query);

            _skipNumberOfRows = skipNumberOfRows;
            _chunkSize = chunkSize;
        }

        /// <summary>
        /// Returns at most chunkSize handled rows per call. moreRows is true whenever any row was
        /// read this call, so a call that reaches EOF after reading rows still reports true and the
        /// next call returns empty with false.
        /// </summary>
        public List<TResult> Process(ProcessRecord<TResult> processRecord, out bool moreRows)
        {
            if (processRecord is null) throw new ArgumentNullException(nameof(processRecord));

            moreRows = false;
            var results = new List<TResult>();
            var notProcessedSet = new HashSet<TResult>();

            if (_streamCompleted)
            {
                // Should not happen (caller should have stopped), but be defensive.
                Model.Logger.Debug($"[OleDbDataRetriever:{Model.OpId}] Process() called after EOF; nothing more to read.");
                NotProcessedEntities = Array.Empty<TResult>();
                moreRows = false;
                return results;
            }

            EnsureStreamInitialized();

            if (_enumerator is null || _client is null)
            {
                Model.Logger.Error($"[OleDbDataRetriever:{Model.OpId}] Stream not initialized.");
                NotProcessedEntities = Array.Empty<TResult>();
                moreRows = false;
                return results;
            }

            // Counts rows handed to processRecord, including ones that threw, so failing rows
            // still use up the chunk.
            int producedThisCall = 0;
            int sinceHeartbeat = 0;
            bool observedAnyRowThisCall = false;

            // Beat once to mark progress at the beginning of this call
            WatchdogRunner.Heartbeat(Model.OpId);

            try
            {
                while (true)
                {
                    // Try to read the next row from the worker stream
                    if (!_enumerator.MoveNext())
                    {
                        // EOF reached
                        _streamCompleted = true;
                        // Disposing also clears _streamInitialized; _streamCompleted is what stops
                        // a later call from opening a new stream.
                        SafeDisposeStream();
                        break;
                    }

                    observedAnyRowThisCall = true;
                    if (++sinceHeartbeat % HeartbeatEveryNRows == 0)
                        WatchdogRunner.Heartbeat(Model.OpId);

                    // Skip logic (works across chunks and initial resume)
                    if (_seenAcrossCalls++ < _skipNumberOfRows)
                    {
                        // cheap cooperative cancel while skipping
                        if (_streamToken.CanBeCanceled) _streamToken.ThrowIfCancellationRequested();
                        continue;
                    }

                    // Extract a single record
                    var src = _enumerator.Current;

                    // A new entity per row; one that processRecord rejects goes to
                    // NotProcessedEntities, one that throws goes to neither list.
                    var entity = new TResult();
                    try
                    {
                        if (processRecord(src, entity))
                            results.Add(entity);
                        else
                            notProcessedSet.Add(entity);
                    }
                    catch (Exception exItem)
                    {
                        Model.IncrementErrorCount();
                        Model.AddError(exItem);
                    }

                    producedThisCall++;

                    // Enforce chunk limit (if set)
                    if (_chunkSize.HasValue && producedThisCall >= _chunkSize.Value)
                    {
                        Model.Logger.Debug(
                            $"[OleDbDataRetriever:{Model.OpId}] Chunk limit reached. produced={producedThisCall}, chunkSize={_chunkSize}. Keeping stream open for next Process() call.");
                        // The stream stays open so the next Process call resumes at the next row.
                        break;
                    }

                    // Cooperative cancel
                    if (_streamToken.CanBeCanceled) _streamToken.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException)
            {
                Model.Logger.Warn($"[OleDbDataRetriever:{Model.OpId}] Cancellation observed during streaming. Stream will be disposed.");

                // Ensure process is terminated (dispose stream/worker) on cancellation
                SafeDisposeStream();
                _streamCompleted = true;
                // Marking the stream completed before rethrowing keeps a later call from reopening
                // the query.
                throw; // rethrow after cleanup
            }
            catch (Exception ex)
            {
                // Worker crash or stream fault — bail and let caller continue chunks.
                Model.Logger.Error($"[OleDbDataRetriever:{Model.OpId}] Exception while streaming: {ex.Message}");
                // A stream fault does not throw; the rows gathered so far are returned and the
                // stream is treated as finished.
                Model.AddError(ex);
                SafeDisposeStream();
                _streamCompleted = true;
            }

            // Beat once at end of the call
            WatchdogRunner.Heartbeat(Model.OpId);

            // moreRows == true iff this call actually observed rows in the stream
            NotProcessedEntities = notProcessedSet;
            moreRows = observedAnyRowThisCall;

            Model.Logger.Debug($"[OleDbDataRetriever:{Model.OpId}] Process() returning. producedThisCall={producedThisCall}, moreRows={moreRows}, totalSeen={_seenAcrossCalls}, completed={_streamCompleted}");

            // If we completed the stream this call, ensure no further calls accidentally restart it.
            if (_streamCompleted)
                Model.Logger.Debug($"[OleDbDataRetriever:{Model.OpId}] End of stream observed. Stream and worker disposed.");

            return results;
        }

        private void EnsureStreamInitialized()
        {
            if (_streamInitialized)
                return;

            // Build worker client from the worker path configured/known by provider
            string workerPath = OleDbSourceProvider.WorkerPath;

            _client = new Qualara.OleDbWorker.Client.OleDbWorkerClient(Model.Logger, workerPath);

            // Taken once per stream; cancellation later in either source token ends the stream.
            _streamToken = GetEffectiveToken();

            // Kick off the streaming cursor.
            Model.Logger.Debug(
                $"[OleDbDataRetriever:{Model.OpId}] Opening stream (lazy). skip={_skipNumberOfRows}, chunkSize={_chunkSize?.ToString() ?? "∞"}, connStr=«{SensitiveDataRedactor.Redact(_connectionString)}»");

            // 45 connect attempts with a fixed 60 ms backoff, since start and maximum are equal.
            var stream = _client.Stream(
                connectionString: _connectionString,
                command: _query,
                connectAttempts: 45,
                connectBackoffStartMs: 60,
                connectBackoffMaxMs: 60,
                maxRetryDelayMs: 250,
                cancel: _streamToken,
                onHeartbeat: () => WatchdogRunner.Heartbeat(Model.OpId),
                opId: Model.OpId
            );

            _enumerator = stream.GetEnumerator();
            _streamInitialized = true;

            // Initial progress beat when stream is established
            WatchdogRunner.Heartbeat(Model.OpId);
            Model.Logger.Debug($"[OleDbDataRetriever:{Model.OpId}] Stream initialized and enumerator acquired.");
        }

        public void Dispose()
        {
            SafeDisposeStream();
        }

        private void SafeDisposeStream()
        {
            try { _enumerator?.Dispose(); } catch { /* ignore */ }
            _enumerator = null;

            try { _client?.Dispose(); } catch { /* ignore */ }
            _client = null;

            // Lets a new stream open on a later call unless _streamCompleted has been set.
            _streamInitialized = false;
        }

        private CancellationToken GetEffectiveToken()
        {
            // Combine the watchdog token and Model.CancellationToken, using those that can be canceled.
            try
            {
                var tokens = new List<CancellationToken>(capacity: 2);
                var hb = WatchdogRunner.CurrentToken;
                if (hb.CanBeCanceled) tokens.Add(hb);

                var mc = Model?.CancellationToken;
                if (mc?.CanBeCanceled == true) tokens.Add(mc.Value);

                if (tokens.Count == 0) return CancellationToken.None;
                if (tokens.Count == 1) return tokens[0];
                // The linked source is never disposed and lives as long as the returned token's
                // registrations.
                return CancellationTokenSource.CreateLinkedTokenSource(tokens.ToArray()).Token;
            }
            catch
            {
                // If combining fails, falls back to the model token alone, dropping the watchdog
                // token.
                return Model?.CancellationToken ?? CancellationToken.None;
            }
        }
    }
}
