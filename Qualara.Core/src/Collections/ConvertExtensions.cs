/*
 * Holds a shared zero-length read-only list per element type and a plain list of key/value pairs.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Core.Collections
{
    public static class EmptyReadOnlyList<T>
    {
        public static readonly IReadOnlyList<T> Instance = Array.Empty<T>();
    }

    public class KeyValueList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>
    {
    }
}
