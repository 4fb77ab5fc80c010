/*
 * Tracks open initialization scopes with one static counter. BeginScope increments the counter and
 * disposing the returned scope decrements it, and IsInitializationInProgress is true while the
 * count is above zero.
 */
using System;
using System.Threading;

namespace Qualara.Core.ModelInit
{
    public class InitializationContext : IInitializationScopeService
    {
        /// <summary>
        /// The counter is static, so it is shared by every instance, and Interlocked keeps updates
        /// consistent across threads.
        /// </summary>
        private static long _instancesCount;

        public static bool IsInitializationInProgress => Interlocked.Read(ref _instancesCount) > 0;

        IDisposable IInitializationScopeService.BeginScope()
        {
            Interlocked.Increment(ref _instancesCount);
            // One shared scope object is returned and each Dispose decrements, so every scope must
            // be disposed exactly once to bring the count back.
            return InitializationScope.Instance;
        }

        private class InitializationScope : IDisposable
        {
            private static readonly InitializationScope _instance = new InitializationScope();

            public static IDisposable Instance => _instance;

            public void Dispose()
            {
                Interlocked.Decrement(ref _instancesCount);
            }
        }
    }
}
