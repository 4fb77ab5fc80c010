/*
 * Collection helpers: a read-only view made by a cast, a HashSet builder with a default comparer,
 * and a filter that keeps the first element per key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract.Extensions.Polyfills
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// A cast, not a copy; it throws InvalidCastException when the list does not also implement
        /// IReadOnlyList.
        /// </summary>
        public static IReadOnlyList<T> AsReadOnly<T>(this IList<T> list) => (IReadOnlyList<T>)list;

        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source, IEqualityComparer<T>? comparer = null) =>
            new HashSet<T>(source, comparer ?? EqualityComparer<T>.Default);

        /// <summary>
        /// GroupBy keeps first-appearance order, so items keyed a, b, a keep the first and second
        /// items.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, X>(this IEnumerable<T> e, Func<T, X> f) =>
            e.GroupBy(f).Select(x => x.FirstOrDefault()!);
    }
}
