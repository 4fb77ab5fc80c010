using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Text;
using Qualara.Core.Contract.Logging;

namespace Qualara.SyncTool.OleDbConnector
{
    /// <summary>
    /// Cross‑thread watchdog for OleDB / DataRouter operations.
    /// 
    /// Design summary:
    ///
    ///  • Worker thread is started and we WAIT for it to enter BEFORE func() runs.
    ///    This gives a deterministic startup checkpoint, independent of any
    ///    enriched log message that may itself be the cause of a hang.
    ///  • Checkpoint probe lines are written inside the worker via WatchdogProbe,
    ///    a thread-safe append-only sink. This bypasses any suspicion about
    ///    NLog/QualaraLogger locking behaviour. If a checkpoint shows up in the
    ///    probe log later than expected, or not at all before the hang,
    ///    the hang is in the logging pipeline.
    ///  • Without a heartbeat within the execution timeout the operation is
    ///    cancelled; if the worker does not exit within a grace period a
    ///    background item keeps reporting whether it eventually exits.
    /// </summary>
    public static class WatchdogRunner
    {
        /// <summary>
        /// Last heartbeat per opId in UTC; two concurrent runs with the same opId share one entry
        /// and can keep each other alive.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DateTime> _heartbeats = new();

        /// <summary>
        /// Async-safe cancellation token snapshotted at the start of the
        /// dispatched delegate. Producers like <c>ByteMeExportProducer</c> read
        /// this to expose higher-level cancellation to an inner
        /// <c>StaThreadPool</c> delegate where the outer <c>ct</c> parameter
        /// is no longer in lexical scope. AsyncLocal is set inside the worker
        /// thread running <paramref name="func"/> so the value flows naturally
        /// through any awaits/continuations on the same thread.
        /// </summary>
        private static readonly AsyncLocal<CancellationToken> _currentToken = new();

        public static CancellationToken CurrentToken => _currentToken.Value;

        private static int _encRegistered;

        private static void EnsureEncodingProvider(ILog log)
        {
            // Only the first caller registers the provider; later callers return even if that
            // first registration failed.
            if (System.Threading.Interlocked.Exchange(ref _encRegistered, 1) == 1) return;
            try
            {
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                SafeLog(log, "[WatchdogRunner] CodePagesEncodingProvider registered.");
            }
            catch (Exception ex)
            {
                SafeLog(log, "[WatchdogRunner] Failed to register CodePagesEncodingProvider: " + ex, isError: true);
            }
        }

        /// <summary>
        /// Extends the watchdog hang timeout for long-running operations.
        /// </summary>
        public static void Heartbeat(string? opId)
        {
            if (opId == null) return;
            _heartbeats[opId] = DateTime.UtcNow;
        }

        public static T Run<T>(
            Func<CancellationToken, T> func,
            ILog log,
            string opId,
            string jobId,
            TimeSpan startupTimeout,
            Action? onStartupTimeout,
            TimeSpan executionTimeout,
            IEnumerable<CancellationToken>? externalTokens)
        {
            if (func is null) throw new ArgumentNullException(nameof(func));
            if (opId is null) throw new ArgumentNullException(nameof(opId));
            if (jobId is null) throw new ArgumentNullException(nameof(jobId));

            var sw = Stopwatch.StartNew();
            int pid = Environment.CurrentManagedThreadId;
            // Caller-thread deterministic breadcrumbs, anchored to the moment Run<T>
            // was entered; if the caller probe shows up but the worker one does not,
            // the gap lies before the worker body.
            WatchdogProbe.WriteLine(opId, $"enter Run<T> on TID={pid}");
            SafeLog(log, $"[WatchdogRunner] [opId={opId}] enter Run<T> on TID={pid}");

            T         result = default!;
            Exception? err    = null;

            using var entered = new ManualResetEventSlim(false);
            using var done    = new ManualResetEventSlim(false);
            // Captured on the caller thread because NLog scope properties do not reach a newly
            // created thread on their own.
            Dictionary<string, object?>? scopeProperties = CaptureScopeContext();
            Thread?   worker  = null;
            using var cts     = new CancellationTokenSource();
            // The internal source is always linked first, so a watchdog timeout and any external
            // token both cancel the same ct.
            using var linked  = externalTokens != null
                ? CancellationTokenSource.CreateLinkedTokenSource(new CancellationToken[] { cts.Token }.Concat(externalTokens).ToArray())
                : CancellationTokenSource.CreateLinkedTokenSource(cts.Token);
            CancellationToken ct = linked.Token;

            try
            {
                worker = new Thread(() =>
                {
                    int wtid = Environment.CurrentManagedThreadId;
                    IDisposable? scopeRestore = null;
                    try
                    {
                        EnsureEncodingProvider(log);
                        // Deterministic probe first - independent of any log enrichment.
                        WatchdogProbe.WriteLine(opId, $"worker thread entry on TID={wtid} (elapsed={sw.ElapsedMilliseconds} ms)");
                        // Overwrites any same-named properties captured from the caller so worker
                        // log lines carry this run's ids.
                        scopeProperties["JobId"] = jobId;
                        scopeProperties["OpId"] = opId;
                        scopeRestore = RestoreScopeContext(scopeProperties);
                        SafeLog(log, $"[WatchdogRunner] [opId={opId}] worker entry TID={wtid} (elapsed={sw.ElapsedMilliseconds} ms)");
                        // Set before func() runs, so the startup timeout covers only thread start
                        // and setup logging, never the work itself.
                        entered.Set();
                        // Seeds the heartbeat so the execution timeout is measured from worker
                        // entry rather than from an earlier run's value.
                        Heartbeat(opId);

                        WatchdogProbe.WriteLine(opId, $"before func() (elapsed={sw.ElapsedMilliseconds} ms)");
                        SafeLog(log, $"[WatchdogRunner] [opId={opId}] before func() (elapsed={sw.ElapsedMilliseconds} ms)");

                        // Set on the worker thread itself, so CurrentToken is only visible to code
                        // running under func and its flowing continuations.
                        _currentToken.Value = ct;
                        result = func(ct);

                        WatchdogProbe.WriteLine(opId, $"after func() (elapsed={sw.ElapsedMilliseconds} ms)");
                        SafeLog(log, $"[WatchdogRunner] [opId={opId}] after func() (elapsed={sw.ElapsedMilliseconds} ms)");
                    }
                    catch (Exception ex)
                    {
                        // Captured here and rethrown on the caller thread after done is signalled.
                        err = ex;
                        WatchdogProbe.WriteLine(opId, $"exception on worker TID={wtid}: {ex.GetType().Name}: {ex.Message}");
                        SafeLog(log, $"[WatchdogRunner] [opId={opId}] exception on worker TID={wtid}: {ex}", isError: true);
                    }
                    finally
                    {
                        _currentToken.Value = default;
                        // Signalled before the heartbeat is removed so the wait loop cannot see a
                        // missing entry for a still-running worker.
                        done.Set();
                        _heartbeats.TryRemove(opId, out _);
                        SafeLog(log, $"[WatchdogRunner] [opId={opId}] worker exit TID={wtid} (elapsed={sw.ElapsedMilliseconds} ms)");
                        scopeRestore?.Dispose();
                    }
                })
                {
                    // Background so a worker abandoned after timeout cannot keep the process alive
                    // at shutdown.
                    IsBackground = true,
                    Name = "Watchdog-" + (jobId?.Length > 8 ? jobId.Substring(0, 8) : jobId),
                };

                // AboveNormal gives the worker enough headroom to run even
                // during severe CPU contention from driver init / IL gen bursts. We do
                // NOT elevate to Highest — heavy AboveNormal load could still starve
                // normal threads.
                try
                {
                    worker.Priority = ThreadPriority.AboveNormal;
                }
                catch { /* ignored */ }

                // Capture pre-start timing for diagnostics.
                SafeLog(log, $"[WatchdogRunner] [opId={opId}] before t.Start() (elapsed={sw.ElapsedMilliseconds} ms)");
                worker.Start();
                SafeLog(log, $"[WatchdogRunner] [opId={opId}] after t.Start() (elapsed={sw.ElapsedMilliseconds} ms)");
            }
            catch (Exception startEx)
            {
                WatchdogProbe.WriteLine(opId, $"failed to Start() worker thread: {startEx.GetType().Name}: {startEx.Message}");
                SafeLog(log, $"[WatchdogRunner] [opId={opId}] failed to Start() worker thread: {startEx}", isError: true);
                throw;
            }

            // Wait deterministically for worker entry BEFORE func() runs.
            if (!entered.Wait(startupTimeout))
            {
                // The callback's failure is swallowed so the TimeoutException is always what the
                // caller receives.
                try { onStartupTimeout?.Invoke(); } catch { /* ignored */ }
                cts.Cancel();
                throw new TimeoutException(
                    $"Worker thread startup timeout after {startupTimeout.TotalSeconds:F0}s (opId={jobId}).");
            }

            // Starts the clock at entry; if the worker never beats again, cancellation follows
            // after executionTimeout plus up to about one second of polling.
            DateTime lastBeat = DateTime.UtcNow;
            // Polls once per second, so timeout detection has up to one second of slack.
            while (!done.Wait(TimeSpan.FromSeconds(1)))
            {
                if (_heartbeats.TryGetValue(opId, out var beat))
                    lastBeat = beat;

                if (DateTime.UtcNow - lastBeat > executionTimeout)
                {
                    SafeLog(log, $"[WatchdogRunner] [opId={opId}] execution timeout → cancel requested");
                    cts.Cancel();
                    var grace = TimeSpan.FromSeconds(30);
                    // The worker is never aborted; if it ignores ct it keeps running and the
                    // caller still gets the timeout.
                    if (done.Wait(grace)) break;

                    bool     stillAlive = worker?.IsAlive ?? false;
                    string   stillState = worker?.ThreadState.ToString() ?? "<null>";
                    int      stillTid   = worker?.ManagedThreadId ?? -1;
                    SafeLog(log,
                        $"[WatchdogRunner] [opId={opId}] worker still alive after cancel grace={grace.TotalSeconds:F0}s. " +
                        $"IsAlive={stillAlive}, State={stillState}, TID={stillTid}");

                    // Observes the abandoned worker for up to 60 one-second checks without
                    // blocking the caller's throw.
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        var p0  = DateTime.UtcNow;
                        for (int tries = 0; tries < 60; tries++)
                        {
                            if (worker == null || !worker.IsAlive) break;
                            Thread.Sleep(1000);
                        }
                        double extraAlive = (DateTime.UtcNow - p0).TotalSeconds;
                        if (worker != null && worker.IsAlive)
                            SafeLog(log, $"[WatchdogRunner] [opId={opId}] worker still alive after extra {extraAlive:F0}s post-timeout.");
                        else
                            SafeLog(log, $"[WatchdogRunner] [opId={opId}] worker eventually exited after extra {extraAlive:F0}s post-timeout.");
                    });

                    // Removed so a later run reusing this opId does not start from this run's
                    // stale beat.
                    _heartbeats.TryRemove(opId, out _);
                    throw new TimeoutException(
                        $"Worker thread execution timeout after {executionTimeout.TotalSeconds:F0}s without heartbeat (opId={jobId}).");
                }
            }

            sw.Stop();

            // ExceptionDispatchInfo keeps the worker's original stack trace in the rethrown
            // exception.
            if (err is not null)
                ExceptionDispatchInfo.Capture(err).Throw();

            return result;
        }

        private static void SafeLog(ILog log, string msg, bool isError = false)
        {
            try
            {
                if (log == null) return;
                if (isError)
                    log.Error(msg);
                else
                    log.Info(msg);
            }
            catch { /* swallow — diagnostics must not crash producers */ }
        }

        private static Dictionary<string, object?> CaptureScopeContext()
        {
            var properties = new Dictionary<string, object?>(StringComparer.Ordinal);
            try
            {
                foreach (var property in NLog.ScopeContext.GetAllProperties())
                {
                    properties[property.Key] = property.Value;
                }
            }
            catch { /* diagnostics must not crash producers */ }
            return properties;
        }

        private static IDisposable? RestoreScopeContext(Dictionary<string, object?> snapshot)
        {
            try
            {
                NLog.ScopeContext.Clear();
                return NLog.ScopeContext.PushProperties(snapshot);
            }
            catch { /* diagnostics must not crash producers */ }
            return null;
        }

        public static void Run(
            Action<CancellationToken> action,
            ILog log,
            string opId,
            string jobId,
            TimeSpan startupTimeout,
            Action? onStartupTimeout,
            TimeSpan executionTimeout,
            IEnumerable<CancellationToken>? externalTokens)
        {
            // The null result is discarded; timeout and exception behaviour are the same as
            // Run<T>.
            Run<object?>(
                ct =>
                {
                    action(ct);
                    return null;
                },
                log,
                opId,
                jobId,
                startupTimeout,
                onStartupTimeout,
                executionTimeout,
                externalTokens);
        }
    }
}
