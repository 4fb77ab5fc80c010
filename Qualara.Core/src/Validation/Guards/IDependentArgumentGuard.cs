/*
 * Chains further checks on a value, each with an optional error message.
 */
using System;

namespace Qualara.Core.Validation.Guards
{
    public interface IDependentArgumentGuard<out T>
    {
        IDependentArgumentGuard<T> Then(Func<T, bool> dependentCheck, string errorMessage = null);
    }
}
