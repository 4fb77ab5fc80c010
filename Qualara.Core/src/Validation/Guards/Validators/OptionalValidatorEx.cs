/*
 * Guards for optional and nullable values inside fluent validation chains, for both IVerifiedValue
 * and VerifiedEnumValue wrappers. A null Optional counts as None and a set one as Some. IsSome and
 * IsNone only throw. The IsSomeAnd, IsNoneOr and IsNullOr methods return a new wrapper that holds
 * the unwrapped inner value with forceValid false, so the next validator in the chain checks that
 * value. When the value is absent, or the incoming wrapper has SkipValidation set, they instead
 * return a Valid wrapper with the same target and name, which lets the rest of the chain pass the
 * absent value.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api;

namespace Qualara.Core.Validation.Guards.Validators
{
    public static class OptionalValidatorEx
    {
        /// <summary>
        /// Throws through ValidationExceptions.ArgumentNull when the Optional is null; errorMessage
        /// replaces the default '&lt;Name&gt; must be specified' text.
        /// </summary>
        public static void IsSome<TTarget, TValue>(this IVerifiedValue<TTarget, Optional<TValue>> verified, string errorMessage = null)
        {
            if (verified.SkipValidation){
                return;
            }

            // Value being null means it was never set in the first place, which means it is implicitly None
            // It's therefore the caller's responsibility to ensure that Some is specified -> hence this method
            if (verified.Value == null)
            {
                string message = errorMessage ?? $"{verified.Name} must be specified";
                throw ValidationExceptions.ArgumentNull(verified.Name, message);
            }
        }
        /// <summary>
        /// The reverse of IsSome: it throws, also as an ArgumentNullException, when the Optional
        /// holds anything, with the default text '&lt;Name&gt; must be absent'.
        /// </summary>
        public static void IsNone<TTarget, TValue>(this IVerifiedValue<TTarget, Optional<TValue>> verified, string errorMessage = null)
        {
            if (verified.SkipValidation){
                return;
            }

            // If the Value is set, then Optional is Some, else it's None, so telling the caller to ensure that None is provided
            // faciliates improved readability in business code
            // So, if verified.Value is null, then it's None which is correct
            // If it's not null, it's Some which is incorrect
            if (verified.Value != null)
            {
                string message = errorMessage ?? $"{verified.Name} must be absent";
                throw ValidationExceptions.ArgumentNull(verified.Name, message);
            }
        }

        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, TValue> IsSomeAnd<TTarget, TValue>(
            this IVerifiedValue<TTarget, Optional<TValue>> verified)
        {
            if (verified.SkipValidation){
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            // Throws for None, so the unwrap below only runs on a Some; SkipValidation was already
            // handled above.
            verified.IsSome();

            // Unwraps the Optional and continues the chain on its inner value. forceValid false
            // leaves the new wrapper subject to the validators chained after it, so
            // IsSomeAnd().IsNotNullOrWhiteSpace() on a Some holding a blank string still throws.
            return VerifiedValue.With(verified.Target, verified.Name, verified.Value.Value, forceValid: false);
        }

        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, TValue> IsNoneOr<TTarget, TValue>(
            this IVerifiedValue<TTarget, Optional<TValue>> verified)
        {
            if (verified.SkipValidation){
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            // None is allowed here: the chain continues on a Valid wrapper, so checks chained
            // after IsNoneOr do not reject the missing value.
            if (verified.Value == null)
            {
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            return VerifiedValue.With(verified.Target, verified.Name, verified.Value.Value, forceValid: false);
        }

        /// <summary>
        /// Nullable struct overload: null is accepted; otherwise the chain continues on the
        /// underlying value, e.g. an int? holding 5 becomes a wrapper of the int 5.
        /// </summary>
        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, TValue> IsNullOr<TTarget, TValue>(this IVerifiedValue<TTarget, TValue?> verified)
            where TValue : struct
        {
            if (verified.SkipValidation){
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            if (!verified.Value.HasValue)
            {
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            return VerifiedValue.With(verified.Target, verified.Name, verified.Value.Value, forceValid: false);
        }

        /// <summary>
        /// Reference-type overload: the same value is rewrapped rather than unwrapped, only to mark
        /// null as acceptable and a non-null value as still subject to further checks.
        /// </summary>
        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, TValue> IsNullOr<TTarget, TValue>(this IVerifiedValue<TTarget, TValue> verified)
            where TValue : class
        {
            if (verified.SkipValidation){
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            if (verified.Value == null)
            {
                return VerifiedValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            return VerifiedValue.With(verified.Target, verified.Name, verified.Value, forceValid: false);
        }

        /// <summary>
        /// VerifiedEnumValue counterpart of IsSome, without a custom message option; it is the
        /// overload that IsSomeAnd below calls.
        /// </summary>
        public static void IsSome<TTarget, TValue>(this VerifiedEnumValue<TTarget, Optional<TValue>> verified)
        {
            if (verified.SkipValidation){
                return;
            }

            // Value being null means it was never set in the first place, which means it is implicitly None
            // It's therefore the caller's responsibility to ensure that Some is specified -> hence this method
            if (verified.Value == null)
            {
                throw ValidationExceptions.ArgumentNull(verified.Name, $"{verified.Name} must be specified");
            }
        }

        /// <summary>
        /// These enum-wrapper versions of IsSomeAnd, IsNoneOr and IsNullOr keep their results typed
        /// as VerifiedEnumValue, so the chain stays on VerifiedEnumValue overloads.
        /// </summary>
        [MustUseReturnValue]
        public static VerifiedEnumValue<TTarget, TValue> IsSomeAnd<TTarget, TValue>(this VerifiedEnumValue<TTarget, Optional<TValue>> verified)
        {
            if (verified.SkipValidation){
                return VerifiedEnumValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            verified.IsSome();

            return VerifiedEnumValue.With(verified.Target, verified.Name, verified.Value.Value, forceValid: false);
        }

        [MustUseReturnValue]
        public static VerifiedEnumValue<TTarget, TValue> IsNoneOr<TTarget, TValue>(this VerifiedEnumValue<TTarget, Optional<TValue>> verified)
        {
            if (verified.SkipValidation){
                return VerifiedEnumValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            if (verified.Value == null)
            {
                return VerifiedEnumValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            return VerifiedEnumValue.With(verified.Target, verified.Name, verified.Value.Value, forceValid: false);
        }

        [MustUseReturnValue]
        public static VerifiedEnumValue<TTarget, TValue> IsNullOr<TTarget, TValue>(this VerifiedEnumValue<TTarget, TValue?> verified)
            where TValue : struct
        {
            if (verified.SkipValidation){
                return VerifiedEnumValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            if (!verified.Value.HasValue)
            {
                return VerifiedEnumValue.Valid<TTarget, TValue>(verified.Target, verified.Name);
            }

            return VerifiedEnumValue.With(verified.Target, verified.Name, verified.Value.Value, forceValid: false);
        }
    }
}
