using System.Diagnostics;
using System.Threading.Tasks;

namespace Qualara.SyncTool.Sync
{
    /// <summary>
    /// Runs work in parallel, adapting the number of threads to the speed actually
    /// achieved. The rate of each batch is compared with the previous one; the thread
    /// count moves one thread at a time between 1 and <see cref="MaxThreads"/>. As soon
    /// as the rate drops, the direction is reversed; if adding a thread changed nothing,
    /// a thread is taken away again.
    /// </summary>
    public sealed class AdaptiveParallel
    {
        /// <summary>
        /// A hair between one batch and the next is noise rather than a trend.
        /// </summary>
        private const double Tolerance = 0.05;

        /// <summary>
        /// Injectable so that tests can drive the batch timing; only differences between two
        /// readings are used.
        /// </summary>
        private readonly Func<TimeSpan> _clock;
        private int _maxThreads;
        private double _previousRate;
        private bool _changed;

        /// <summary>
        /// Forward first.
        /// </summary>
        private int _direction = 1;

        /// <summary>
        /// Threads used by the next batch. Starts at one.
        /// </summary>
        public int Threads { get; private set; } = 1;

        public AdaptiveParallel(int maxThreads, Func<TimeSpan> clock = null)
        {
            _maxThreads = Math.Max(1, maxThreads);
            _clock = clock ?? StopwatchClock();
        }

        /// <summary>
        /// The most threads a batch may use, at least one.
        /// </summary>
        public int MaxThreads
        {
            get => _maxThreads;
            set
            {
                _maxThreads = Math.Max(1, value);

                // Lowering the limit below the current count drops to the limit and forgets the
                // old rate, since it was measured with more threads than are now allowed.
                if (Threads > _maxThreads)
                {
                    Threads = _maxThreads;
                    _previousRate = 0;
                }
            }
        }

        /// <summary>
        /// Runs <paramref name="body"/> for every item with <see cref="Threads"/> threads
        /// and uses how long it took to decide how many to use next time.
        /// </summary>
        public void ForEach<T>(IReadOnlyList<T> items, Action<T> body, CancellationToken cancellationToken)
        {
            // An empty batch has no rate, so it must not move the thread count or the previous
            // rate.
            if (items.Count == 0)
            {
                return;
            }

            var started = _clock();

            Parallel.ForEach(
                items,
                new ParallelOptions
                {
                    MaxDegreeOfParallelism = Threads,
                    CancellationToken = cancellationToken
                },
                body);

            var seconds = (_clock() - started).TotalSeconds;

            // Dividing by at least a millisecond keeps a batch that took no measurable time from
            // giving an infinite rate; 500 items in 0 s count as 500,000 per second.
            Learn(items.Count / Math.Max(seconds, 0.001));
        }

        /// <summary>
        /// Splits the items into rounds of <paramref name="roundSize"/> and runs each round
        /// as one batch, so that the thread count is adjusted between rounds.
        /// <paramref name="threadsUsed"/> is called with the thread count each round
        /// starts with, for logging.
        /// </summary>
        public void ForEachInRounds<T>(IReadOnlyList<T> items, int roundSize, Action<T> body, CancellationToken cancellationToken = default, Action<int> threadsUsed = null)
        {
            // A roundSize of zero or less never advances the offset, so callers must pass a
            // positive size.
            for (var offset = 0; offset < items.Count; offset += roundSize)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // The last round may be short: 2,500 items in rounds of 1,000 give 1,000, 1,000
                // and 500.
                var round = new List<T>(Math.Min(roundSize, items.Count - offset));

                for (var i = offset; i < items.Count && i < offset + roundSize; i++)
                {
                    round.Add(items[i]);
                }

                // Reported before the round runs, because the round's own rate changes Threads
                // afterwards.
                threadsUsed?.Invoke(Threads);

                ForEach(round, body, cancellationToken);
            }
        }

        /// <summary>
        /// Decides the next thread count from the latest rate: while it improves, the
        /// next batch keeps going the same way; when it drops, the direction is reversed,
        /// going back and forth between the limits, so that this follows the speed of
        /// the moment.
        /// </summary>
        public void Learn(double rate)
        {
            // A previous rate of zero means there is nothing to compare with, as on the first
            // batch or after MaxThreads was lowered.
            if (_previousRate > 0)
            {
                // With a tolerance of 0.05 and a previous rate of 100, only a rate under 95 counts
                // as slower, and only over 105 as faster.
                if (rate < _previousRate * (1 - Tolerance))
                {
                    // it was much slower: going that way is worse than this
                    _direction = -_direction;
                }
                else if (_changed && _direction > 0 && rate <= _previousRate * (1 + Tolerance))
                {
                    // the last addition changed nothing: one more would at best be the same
                    _direction = -1;
                }
            }

            _previousRate = rate;

            var next = Math.Clamp(Threads + _direction, 1, _maxThreads);

            // At the upper limit the count stays put and _direction is not reset, so the next drop
            // in rate turns it downward.
            _changed = next != Threads;

            if (!_changed && Threads == 1)
            {
                // it cannot go lower: always try adding first
                _direction = 1;
            }

            Threads = next;
        }

        /// <summary>
        /// A stopwatch serves as the clock, because the seconds only matter as a ratio
        /// between batches.
        /// </summary>
        private static Func<TimeSpan> StopwatchClock()
        {
            var stopwatch = Stopwatch.StartNew();

            return () => stopwatch.Elapsed;
        }
    }
}
