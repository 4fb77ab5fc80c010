/*
 * A per-async-flow cache of named dictionaries that works only inside a scope. BeginScope stores
 * the scope in an AsyncLocal and creates the bucket dictionary if none exists. GetOrCreateBucket
 * finds or creates a bucket by key. Disposing a scope restores the previous one, and disposing the
 * outermost scope drops all buckets.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Qualara.Core.Caching
{
    public class AsyncLocalCache : IAsyncLocalCache
    {
        /// <summary>
        /// AsyncLocal values flow into awaited and child async work, but assignments made there do
        /// not flow back to the caller.
        /// </summary>
        private static readonly AsyncLocal<Dictionary<string, object>> _bucketsCache = new AsyncLocal<Dictionary<string, object>>();
        private static readonly AsyncLocal<AsyncLocalCacheScope>       _currentScope = new AsyncLocal<AsyncLocalCacheScope>();

        public bool IsActive => _currentScope.Value != null;

        public Dictionary<TKey, TValue> GetOrCreateBucket<TKey, TValue>(string bucketKey, Func<Dictionary<TKey, TValue>> createBucketFunc)
        {
            if (!IsActive)
                throw new InvalidOperationException($"{nameof(AsyncLocalCache)} should be activated by call to {nameof(BeginScope)} before using.");

            // A nested scope reuses the existing dictionary, so buckets created in an inner scope
            // stay visible after it is disposed.
            if (!_bucketsCache.Value.TryGetValue(bucketKey, out object bucket))
            {
                bucket = createBucketFunc();
                _bucketsCache.Value[bucketKey] = bucket;
            }

            // If a key is first created with one key/value type and later requested with another,
            // this cast throws InvalidCastException.
            return (Dictionary<TKey, TValue>)bucket;
        }

        public static IDisposable BeginScope()
        {
            return new AsyncLocalCacheScope(prev: _currentScope.Value);
        }

        private class AsyncLocalCacheScope : IDisposable
        {
            private readonly AsyncLocalCacheScope _prev;

            public AsyncLocalCacheScope(AsyncLocalCacheScope prev)
            {
                _prev = prev;

                if (_bucketsCache.Value == null)
                {
                    _bucketsCache.Value = new Dictionary<string, object>();
                }

                _currentScope.Value = this;
            }

            public void Dispose()
            {
                // Disposing an inner scope restores the previous scope; only the outermost
                // scope clears the buckets.
                if (_prev != null)
                {
                    _currentScope.Value = _prev;
                    return;
                }

                _bucketsCache.Value = null;
                _currentScope.Value = null;
            }
        }
    }
}
