/*
 * Provides IsAny, which accepts every value: its body is empty, so it never throws.
 */
using System.Runtime.CompilerServices;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Validation.Guards.Validators
{
    public static class VerifiedValueExtensions
    {
        public static void IsAny<TTarget, TValue>(this IVerifiedValue<TTarget, TValue> verified)
        {
        }
    }
}
