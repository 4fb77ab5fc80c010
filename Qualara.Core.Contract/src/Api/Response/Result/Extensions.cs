/*
 * Extension helpers that turn Response wrappers, and tasks that produce them, into plain values or
 * exceptions. Each helper first unwraps the outer Response, which throws on a response-level
 * error, then unwraps the inner GetResult or KeyedResult items, which throw on a code other than
 * Success. The async variants await the task and hand off to the synchronous versions. The batch
 * helpers check every SequenceResult and report all failures together rather than stopping at the
 * first.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using System.Linq;
using System.Threading.Tasks;

namespace Qualara.Core.Contract.Api.Response.Result
{
    using Batching.CommandSequences;

    public static class Extensions
    {
        /// <summary>
        /// Two checks in turn: the Response must succeed, then the GetResult must hold the Success
        /// code, and either failure throws.
        /// </summary>
        [MustUseReturnValue]
        public static TValue UnwrapGetResultValue<TValue>(this Response<GetResult<TValue>> response) =>
            response.UnwrapValue().UnwrapValue();

        /// <summary>
        /// The response is checked at once, but the per-item Select is deferred, so a failed item
        /// throws only when enumeration reaches it.
        /// </summary>
        [MustUseReturnValue]
        public static IEnumerable<TValue> UnwrapValues<TValue>(this ResponseList<GetResult<TValue>> response)
            =>response.UnwrapValue().Select(i => i.UnwrapValue());

        [MustUseReturnValue]
        public static IEnumerable<TValue> UnwrapValues<TKey,TValue>(this ResponseList<KeyedResult<TKey, TValue>> response)
            => response.UnwrapValue().Select(i => i.UnwrapValue());

        /// <summary>
        /// Separate overloads for IList, IReadOnlyList and List payloads are needed because
        /// Response&lt;T&gt; is a class and so not covariant: a Response of one list type never
        /// binds to another type's overload.
        /// </summary>
        [MustUseReturnValue]
        public static IEnumerable<TValue> UnwrapValues<TKey, TValue>(this Response<IList<KeyedResult<TKey, TValue>>> response)
            => response.UnwrapValue().Select(i => i.UnwrapValue());

        [MustUseReturnValue]
        public static IEnumerable<TValue> UnwrapValues<TKey, TValue>(this Response<IReadOnlyList<KeyedResult<TKey, TValue>>> response)
            => response.UnwrapValue().Select(i => i.UnwrapValue());

        [MustUseReturnValue]
        public static IEnumerable<TValue> UnwrapValues<TKey, TValue>(
            this Response<List<KeyedResult<TKey, TValue>>> response)
            => response.UnwrapValue().Select(i => i.UnwrapValue());

        [MustUseReturnValue]
        public static async Task<T> UnwrapValueAsync<T>(this Task<Response<T>> task)
        {
            var response = await task;
            return response.UnwrapValue();
        }

        [MustUseReturnValue]
        public static async Task<IList<T>> UnwrapValueAsync<T>(this Task<ResponseList<T>> task)
        {
            var response = await task;
            return response.UnwrapValue();
        }

        /// <summary>
        /// ToList unwraps every item before the task completes, so a failed KeyedResult throws here
        /// rather than during later enumeration.
        /// </summary>
        [MustUseReturnValue]
        public static async Task<List<TValue>> UnwrapValuesAsync<TKey, TValue>(
            this Task<ResponseList<KeyedResult<TKey, TValue>>> task)
        {
            var response = await task;
            return UnwrapValues(response).ToList();
        }

        [MustUseReturnValue]
        public static async Task<List<TValue>> UnwrapValuesAsync<TKey, TValue>(
            this Task<Response<IList<KeyedResult<TKey, TValue>>>> task)
        {
            var response = await task;
            return UnwrapValues(response).ToList();
        }

        [MustUseReturnValue]
        public static async Task<List<TValue>> UnwrapValuesAsync<TKey, TValue>(
            this Task<Response<IReadOnlyList<KeyedResult<TKey, TValue>>>> task)
        {
            var response = await task;
            return UnwrapValues(response).ToList();
        }

        [MustUseReturnValue]
        public static async Task<T> UnwrapGetResultValueAsync<T>(this Task<Response<GetResult<T>>> task)
        {
            var response = await task;
            return response.UnwrapGetResultValue();
        }

        public static async Task EnsureSuccessAsync<T>(this Task<Response<T>> task)
        {
            var response = await task;
            response.EnsureSuccess();
        }

        public static async Task EnsureSuccessAsync<T>(this Task<ResponseList<T>> task)
        {
            var response = await task;
            response.EnsureSuccess();
        }

        /// <summary>
        /// Unwraps the response, then calls EnsureSuccess on every result and collects each
        /// exception. If any failed, it throws one AggregateException that lists the failed
        /// indices; for example, failures at 1 and 3 of 5 give "Failed 2 of 5 sequence results.
        /// Indices: 1, 3". Otherwise it returns the same list.
        /// </summary>
        [MustUseReturnValue]
        public static IList<SequenceResult> UnwrapSequenceResults(this Response<IList<SequenceResult>> response)
        {
            var results = response.UnwrapValue();
            var exceptions = new List<Exception>();
            var failedResultIndices = new List<int>();
            for (var i = 0; i < results.Count; i++)
            {
                try { results[i].EnsureSuccess(); }
                catch (Exception ex) { exceptions.Add(ex); failedResultIndices.Add(i); }
            }

            if (exceptions.Any())
                throw new AggregateException(
                    $"Failed {exceptions.Count} of {results.Count} sequence results. Indices: {string.Join(", ", failedResultIndices)}",
                    exceptions);
            return results;
        }

        /// <summary>
        /// Discards the returned list and is called only for the exception it may throw.
        /// </summary>
        public static void EnsureBatchSucceeded(this Response<IList<SequenceResult>> response) => response.UnwrapSequenceResults();
        public static async Task EnsureBatchSucceededAsync(this Task<Response<IList<SequenceResult>>> task)
        {
            var response = await task;
            response.EnsureBatchSucceeded();
        }
    }
}
