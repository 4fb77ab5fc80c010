/*
 * Checks Range and RangeWithComparisonKind values: that To is not below From, that optional
 * comparison-kind enums are defined, and that both ends lie inside given bounds. Each method
 * returns early when SkipValidation is set and otherwise returns the same wrapper unchanged, so
 * calls can be chained. On failure it throws an ArgumentException that names the value.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Search;

namespace Qualara.Core.Validation.Guards.Validators
{
    public static class RangeValidator
    {
        public static IVerifiedValue<TTarget, Range<TValue>> IsValid<TTarget, TValue>(this IVerifiedValue<TTarget, Range<TValue>> verified)
            where TValue : IComparable<TValue>
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Only a To strictly below From fails; equal ends pass. From 5, To 5 is accepted,
            // while From 5, To 3 throws.
            if (verified.Value.To.CompareTo(verified.Value.From) < 0)
            {
                throw ValidationExceptions.Argument(verified.Name, "Range.To must be greater than Range.From");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, Range<TValue?>> IsValidRange<TTarget, TValue>(
            this IVerifiedValue<TTarget, Range<TValue?>> verified)
            where TValue : struct, IComparable<TValue>
        {
            if (verified.SkipValidation){
                return verified;
            }

            // A missing end makes the range open on that side, so there is nothing to order; From
            // null, To 3 passes.
            if (!verified.Value.To.HasValue || !verified.Value.From.HasValue)
            {
                return verified;
            }
            if (verified.Value.To.Value.CompareTo(verified.Value.From.Value) < 0)
            {
                throw ValidationExceptions.Argument(verified.Name, "Range.To must be greater than Range.From");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, RangeWithComparisonKind<TValue?>> IsValidRange<TTarget, TValue>(
            this IVerifiedValue<TTarget, RangeWithComparisonKind<TValue?>> verified)
            where TValue : struct, IComparable<TValue>
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Comparison kinds are checked only when present; an undefined number cast to the enum
            // fails EnumValidator.IsDefined.
            if (verified.Value.FromComparisonKind?.Value is { } fromComparisonKind)
            {
                if (!EnumValidator.IsDefined(fromComparisonKind))
                {
                    throw ValidationExceptions.Argument(verified.Name, "FromComparisonKind value is invalid");
                }
            }

            if (verified.Value.ToComparisonKind?.Value is { } toComparisonKind)
            {
                if (!EnumValidator.IsDefined(toComparisonKind))
                {
                    throw ValidationExceptions.Argument(verified.Name, "ToComparisonKind value is invalid");
                }
            }

            // The enum checks run before this early return, so an open range with an invalid
            // comparison kind still throws.
            if (!verified.Value.To.HasValue || !verified.Value.From.HasValue)
            {
                return verified;
            }
            if (verified.Value.To.Value.CompareTo(verified.Value.From.Value) < 0)
            {
                throw ValidationExceptions.Argument(verified.Name, "Range.To must be greater than Range.From");
            }

            return verified;
        }

        /// <summary>
        /// Same ordering rule as IsValid, limited to value types.
        /// </summary>
        public static IVerifiedValue<TTarget, Range<TValue>> IsValidRange<TTarget, TValue>(
            this IVerifiedValue<TTarget, Range<TValue>> verified)
            where TValue : struct, IComparable<TValue>
        {
            if (verified.SkipValidation){
                return verified;
            }

            if (verified.Value.To.CompareTo(verified.Value.From) < 0)
            {
                throw ValidationExceptions.Argument(verified.Name, "Range.To must be greater than Range.From");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, Range<TValue>> IsInRange<TTarget, TValue>(this IVerifiedValue<TTarget, Range<TValue>> verified,
                                                                                        TValue min, TValue max)
            where TValue : IComparable<TValue>
        {
            if (verified.SkipValidation){
                return verified;
            }

            // Each end is compared only with its own bound, and the ends are not ordered against
            // each other here. With min 0 and max 100, From -1 or To 101 throws, and From 0, To
            // 100 passes.
            if (verified.Value.From.CompareTo(min) < 0 || verified.Value.To.CompareTo(max) > 0)
            {
                throw ValidationExceptions.Argument(verified.Name, $"Range values must be in range [{min}; {max}]");
            }

            return verified;
        }
    }
}
