/*
 * A cache that reports whether it is active and hands out a typed dictionary bucket per key, with
 * a factory to create the bucket.
 */
using System.Collections.Generic;

namespace Qualara.Core.Caching
{
    public interface IAsyncLocalCache
    {
        bool IsActive { get; }

        Dictionary<TKey, TValue> GetOrCreateBucket<TKey, TValue>(string bucketKey, System.Func<Dictionary<TKey, TValue>> createBucketFunc);
    }
}
