/*
 * Event arguments that carry a single result value, set once at construction.
 */
using System;

namespace Qualara.Core.Contract
{
    public class ResultAvailableEventArgs<T> : EventArgs
    {
        public ResultAvailableEventArgs(T result)
        {
            Result = result;
        }

        public T Result { get; }
    }
}
