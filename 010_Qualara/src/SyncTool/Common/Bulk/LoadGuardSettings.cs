using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>How much load the tool itself is allowed to put on the server, from its own
    /// settings.</summary>
    public sealed class LoadGuardSettings
    {
        /// <summary>
        /// Zero or below turns the processor check off.
        /// </summary>
        public int MaxCpuPercent { get; set; } = 70;

        public int CpuWindowSeconds { get; set; } = 60;

        /// <summary>
        /// Once paused, work resumes only below 70 - 10 = 60 percent with the defaults, so a
        /// reading hovering at the limit does not flip the pause on and off.
        /// </summary>
        public int ResumeMarginPercent { get; set; } = 10;

        /// <summary>
        /// Zero or below turns the slow-call check off; the recent median must reach three times
        /// the long one.
        /// </summary>
        public double SlowFactor { get; set; } = 3;

        /// <summary>
        /// A slowdown is ignored while the recent median stays under one second, however large the
        /// factor.
        /// </summary>
        public int SlowMinimumMilliseconds { get; set; } = 1000;

        public int SlowPauseSeconds { get; set; } = 30;
    }

    /// <summary>
    /// Average busy percentage of the whole machine over the last <c>windowSeconds</c>.
    /// Windows only; returns no value anywhere else.
    /// </summary>
    public sealed class MachineCpu : IDisposable
    {
        static readonly TimeSpan SampleEvery = TimeSpan.FromSeconds(2);

        readonly Queue<(DateTime At, double Value)> _samples = new();
        readonly int _windowSeconds;
        readonly Timer? _timer;
        (long Idle, long Busy)? _last;

        public MachineCpu(int windowSeconds)
        {
            // Long enough to contain several samples however the timer lands, so the average is not a
            // single reading and not an empty window waiting for the first one.
            _windowSeconds = Math.Max(10, windowSeconds);
            // Elsewhere no timer runs, no sample is taken and Average stays null.
            if (OperatingSystem.IsWindows())
                _timer = new Timer(_ => Sample(), null, TimeSpan.Zero, SampleEvery);
        }

        /// <summary>Null until enough samples exist and on a machine that cannot be
        /// read, so the pressure check simply does not apply yet.</summary>
        public double? Average
        {
            get
            {
                lock (_samples)
                {
                    // A third of the samples the window could hold, at least three: with 60
                    // seconds, 60 / 2 / 3 = 10 samples.
                    var need = Math.Max(3, (int)(_windowSeconds / SampleEvery.TotalSeconds / 3));
                    return _samples.Count < need ? null : _samples.Average(it => it.Value);
                }
            }
        }

        public void Dispose() => _timer?.Dispose();

        void Sample()
        {
            if (!GetSystemTimes(out var idle, out var kernel, out var user)) return;
            // Kernel time includes the idle time, so kernel plus user is the total and the busy share
            // is what the idle time leaves of it.
            var busy = kernel + user;
            // The first call only stores a baseline; a reading with no elapsed total time is
            // skipped to avoid dividing by zero.
            if (_last is { } last && busy > last.Busy)
            {
                // E.g. 200 idle out of 1000 total ticks gives 80 percent busy.
                var percent = 100 * (1 - (double)(idle - last.Idle) / (busy - last.Busy));
                lock (_samples)
                {
                    _samples.Enqueue((DateTime.UtcNow, Math.Clamp(percent, 0, 100)));
                    var oldest = DateTime.UtcNow - TimeSpan.FromSeconds(_windowSeconds);
                    while (_samples.Count > 0 && _samples.Peek().At < oldest) _samples.Dequeue();
                }
            }
            // Stored outside the lock; only the timer callback touches it.
            _last = (idle, busy);
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetSystemTimes(out long idleTime, out long kernelTime, out long userTime);
    }

    /// <summary>
    /// Slows the tool down when the machine is busy or its own calls start to queue behind that
    /// load. It waits on each Misavia call's own cancellation token, so stopping cuts a long pause to
    /// the usual reaction.
    /// </summary>
    public sealed class MisaviaThrottle : IBulkThrottle
    {
        /// <summary>
        /// With these sizes, twenty recent calls are compared against up to three hundred, and only
        /// once fifty exist.
        /// </summary>
        const int RecentCount = 20;
        const int LongCount = 300;
        const int MinimumLong = 50;

        readonly LoadGuardSettings _settings;
        readonly Func<double?> _averageCpu;
        readonly Func<string, string> _text;
        readonly Func<CultureInfo> _culture;
        readonly Action _changed;

        bool _cpuPaused;
        DateTime _slowUntil;
        string? _slowText;

        public MisaviaThrottle(LoadGuardSettings settings, Func<double?> averageCpu,
            Func<string, string> text, Func<CultureInfo> culture, Action changed)
        {
            _settings = settings;
            _averageCpu = averageCpu;
            _text = text;
            _culture = culture;
            _changed = changed;
        }

        public string? PauseReason { get; private set; }

        // A lock because one thread records while another waits.
        readonly object _lock = new();

        // Per call kind the medians are taken over: the last twenty against the last three hundred.
        readonly Dictionary<string, (Queue<double> Recent, Queue<double> Long)> _calls = new(StringComparer.Ordinal);

        public void Wait(CancellationToken cancellationToken)
        {
            for (; ; )
            {
                cancellationToken.ThrowIfCancellationRequested();
                var reason = CurrentReason();
                // The callback fires only when the reason text changes, not on every two-second
                // check.
                if (reason != PauseReason) { PauseReason = reason; _changed(); }
                if (reason == null) return;
                // Returns early when cancelled, so the loop throws on its next pass instead of
                // sleeping the full interval.
                cancellationToken.WaitHandle.WaitOne(TimeSpan.FromSeconds(2));
            }
        }

        public void Record(string kind, TimeSpan elapsed)
        {
            if (_settings.SlowFactor <= 0) return;
            lock (_lock)
            {
                if (!_calls.TryGetValue(kind, out var history))
                    _calls[kind] = history = (new Queue<double>(), new Queue<double>());
                Add(history.Recent, elapsed.TotalMilliseconds, RecentCount);
                Add(history.Long, elapsed.TotalMilliseconds, LongCount);
                // Nothing to compare against until enough history exists.
                if (history.Long.Count < MinimumLong || history.Recent.Count < RecentCount) return;
                var normal = Median(history.Long);
                var recent = Median(history.Recent);
                // Both conditions must hold: e.g. normal 400 ms with factor 3 needs a recent
                // median of at least 1200 ms.
                if (recent < normal * _settings.SlowFactor || recent < _settings.SlowMinimumMilliseconds)
                    return;
                // A later slow episode moves the end out again rather than adding to it.
                _slowUntil = DateTime.UtcNow.AddSeconds(_settings.SlowPauseSeconds);
                var culture = _culture();
                _slowText = string.Format(culture, _text("MisaviaPauseSlowFormat"),
                    (recent / 1000).ToString("0.0", culture), (normal / 1000).ToString("0.0", culture));
                // Compare the next twenty against the longer history again, rather than letting one
                // episode sit over every later check.
                history.Recent.Clear();
            }
        }

        string? CurrentReason()
        {
            lock (_lock)
            {
                if (_settings.MaxCpuPercent > 0
                    && _averageCpu() is { } cpu)
                {
                    // The margin is clamped at zero so a negative setting cannot make resuming
                    // easier than pausing.
                    _cpuPaused = _cpuPaused
                        ? cpu >= _settings.MaxCpuPercent - Math.Max(0, _settings.ResumeMarginPercent)
                        : cpu >= _settings.MaxCpuPercent;
                    if (_cpuPaused)
                        return string.Format(_culture(), _text("MisaviaPauseCpuFormat"),
                            Math.Round(cpu), _settings.MaxCpuPercent);
                }
                else _cpuPaused = false;
                // The processor reason takes precedence; the slow pause only shows when the
                // processor check is not pausing.
                return DateTime.UtcNow < _slowUntil ? _slowText : null;
            }
        }

        static void Add(Queue<double> queue, double value, int max)
        {
            queue.Enqueue(value);
            while (queue.Count > max) queue.Dequeue();
        }

        static double Median(IEnumerable<double> values)
        {
            var sorted = values.OrderBy(it => it).ToList();
            // Upper middle for an even count: of four values the third smallest is taken.
            return sorted[sorted.Count / 2];
        }
    }

    /// <summary>
    /// The throttle the generated Misavia-call log reports to: the one of the current scope, else the
    /// default. The scope flows with the asynchronous context it was started in.
    /// </summary>
    public static class MisaviaCallThrottle
    {
        public static IBulkThrottle? Default { get; set; }

        static readonly AsyncLocal<(IBulkThrottle Throttle, CancellationToken Cancellation)?> Scoped = new();

        /// <summary>
        /// A scope that was started wins; the default carries no cancellation, so its waits only
        /// end when the pause clears.
        /// </summary>
        internal static (IBulkThrottle Throttle, CancellationToken Cancellation)? Current =>
            Scoped.Value ?? (Default is { } defaultThrottle ? (defaultThrottle, CancellationToken.None) : null);

        public static IDisposable BeginScope(IBulkThrottle throttle, CancellationToken cancellation)
        {
            var previous = Scoped.Value;
            // AsyncLocal values set here flow to work started afterwards from this context, not to
            // callers above it.
            Scoped.Value = (throttle, cancellation);
            // Disposing restores the scope that was active before, so nested scopes unwind in
            // order.
            return new Restore(() => Scoped.Value = previous);
        }

        sealed class Restore : IDisposable
        {
            readonly Action _restore;
            public Restore(Action restore) => _restore = restore;
            public void Dispose() => _restore();
        }
    }
}
