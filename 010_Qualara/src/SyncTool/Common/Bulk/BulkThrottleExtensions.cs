namespace Qualara.SyncTool.Common.Bulk
{
    using System;
    using System.Threading;

    /// <summary>
    /// Helpers for making a timed call through an <see cref="IBulkThrottle"/>.
    /// </summary>
    public static class BulkThrottleExtensions
    {
        /// <summary>
        /// Waits until a call may be made, runs <paramref name="call"/>, and
        /// reports its duration under <paramref name="kind"/>. With no throttle it simply runs the call, so it is safe to call it
        /// unconditionally.
        /// </summary>
        public static T Measure<T>(this IBulkThrottle? throttle, string kind, CancellationToken cancellationToken, Func<T> call)
        {
            // The wait comes before the stopwatch starts, so the recorded duration covers only the
            // call and not time spent waiting to be allowed to call.
            throttle?.Wait(cancellationToken);
            var start = System.Diagnostics.Stopwatch.StartNew();
            var result = call();
            // If the call throws, nothing is recorded for it.
            throttle?.Record(kind, start.Elapsed);
            return result;
        }
    }
}
