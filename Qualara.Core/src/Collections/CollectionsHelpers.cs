/*
 * Supplies shared empty read-only collections and helpers that return empty lists and arrays.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Core.Collections
{
    public static class EmptyReadOnlyDictionary<TKey, TValue>
    {
        public static readonly IReadOnlyDictionary<TKey, TValue> Instance = new Dictionary<TKey, TValue>();
    }

    public static class Empty
    {
        /// <summary>
        /// ReadOnlyList and Array return one shared instance per T, while List returns a new
        /// mutable list on every call.
        /// </summary>
        public static IReadOnlyList<T> ReadOnlyList<T>() => EmptyReadOnlyList<T>.Instance;
        public static T[] Array<T>()                     => System.Array.Empty<T>();
        public static List<T> List<T>()                  => new List<T>();
    }
}
