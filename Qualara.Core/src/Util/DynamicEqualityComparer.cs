/*
 * Adapts a pair of delegates to IEqualityComparer<T>, so hash-based collections and LINQ set
 * operators can compare values by ad hoc rules. The hash delegate must give equal hashes to any
 * values the equality delegate calls equal.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Core.Util
{
    public class DynamicEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equalsFunc;
        private readonly Func<T, int> _getHashCodeFunc;

        public DynamicEqualityComparer(Func<T, T, bool> equalsFunc, Func<T, int> getHashCodeFunc)
        {
            _equalsFunc = equalsFunc;
            _getHashCodeFunc = getHashCodeFunc;
        }

        public bool Equals(T x, T y)
        {
            return _equalsFunc.Invoke(x, y);
        }

        public int GetHashCode(T obj)
        {
            return _getHashCodeFunc.Invoke(obj);
        }
    }
}
