/*
 * Extension checks that work on any verified value: null and equality guards, predicate and
 * callback checks, delegation to a value's own Validate method, and chaining to another member of
 * the same target. Each check either throws a validation exception naming the value or returns the
 * same verified value so calls can be chained. Every check returns untouched when SkipValidation
 * is set, which lets a value marked as skipped pass through a whole chain without being inspected.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    using System.Runtime.CompilerServices;
    using Qualara.Core.Contract.Api;

    public static class GenericValidator
    {
        /// <summary>
        /// Rejects a null reference by delegating to IsNot with null, which throws the
        /// argument-null form of the exception.
        /// </summary>
        public static IVerifiedValue<TTarget, TValue> IsNotNull<TTarget, TValue>(this IVerifiedValue<TTarget, TValue> validator)
            where TValue : class
        {
            validator.IsNot(null);

            return validator;
        }

        /// <summary>
        /// Nullable struct form: a null value throws through IsNot, and the result is retyped to
        /// the underlying struct so checks such as the int IsMin can be chained after it.
        /// </summary>
        public static IVerifiedValue<TTarget, TValue> IsNotNull<TTarget, TValue>(this IVerifiedValue<TTarget, TValue?> validator)
            where TValue : struct
        {
            validator.IsNot(null);

            // The unwrapped value gets its own verified value carrying the same skip setting; when
            // skipping is on and the value is null, the default of the struct is carried instead.
            return VerifiedValue.With(validator.Target, validator.Name, validator.Value.GetValueOrDefault(), validator.SkipValidation);
        }

        public static void IsNull<TTarget, TValue>(this IVerifiedValue<TTarget, TValue?> validator)
            where TValue : struct
        {
            // Inverse of the nullable IsNotNull: passes only when there is no value, and honours
            // skipping because it goes through Satisfies.
            validator.Satisfies(it => !it.HasValue, "Value should be null");
        }

        public static IVerifiedValue<TTarget, TMember> IsNot<TTarget, TMember>(this IVerifiedValue<TTarget, TMember> verified,
                                                                               TMember invalidValue)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Comparison uses the default equality comparer for TMember, so an overridden Equals
            // or IEquatable on the member type decides what counts as the invalid value.
            if (verified.Value.AreEqual(invalidValue))
            {
                // A forbidden null on a reference type is reported as argument-null; any other
                // forbidden value, including null on a nullable struct, is reported as a plain
                // argument error.
                if (typeof(TMember).IsClass && Equals(invalidValue, null))
                {
                    throw ValidationExceptions.ArgumentNull(verified.Name);
                }

                throw ValidationExceptions.Argument(verified.Name);
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, TArg> Satisfies<TTarget, TArg>(this IVerifiedValue<TTarget, TArg> verified,
                                                                          System.Func<TArg, bool> isValid,
                                                                          string errorMessage = null)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // The predicate must return true for a valid value; false throws with the given
            // message.
            if (!isValid(verified.Value))
            {
                throw ValidationExceptions.Argument(verified.Name, errorMessage);
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, TArg> IsValidatedBy<TTarget, TArg>(this IVerifiedValue<TTarget, TArg> verified,
                                                                          System.Func<TArg, string> isValid)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // The callback returns an error message instead of a flag: null, empty or whitespace
            // means valid, and any other text becomes the exception message.
            var errorMessage = isValid(verified.Value);

            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                throw ValidationExceptions.Argument(verified.Name, errorMessage);    
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, TArg> Satisfies<TTarget, TArg>(this IVerifiedValue<TTarget, TArg> verified,
                                                                System.Action<TArg> validate,
                                                                string errorMessage = null)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // The callback reports failure by throwing; a callback that returns normally counts as
            // a pass.
            validate(verified.Value);

            return verified;
        }

        public static IVerifiedValue<TTarget, TNextArg> And<TTarget, TArg, TNextArg>(
            this IVerifiedValue<TTarget, TArg> verified,
            System.Linq.Expressions.Expression<System.Func<TTarget, TNextArg>> argumentExpression)
        {
            // Starts a fresh verified value for another member of the same target; only the target
            // is passed on, so the current value's name and skip setting do not carry over.
            return Verify.On(verified.Target).That(argumentExpression);
        }

        private static bool AreEqual<T>(this T left, T right)
        {
            return System.Collections.Generic.EqualityComparer<T>.Default.Equals(left, right);
        }

        public static IVerifiedValue<TTarget, TMember> IsValid<TTarget, TMember>(this IVerifiedValue<TTarget, TMember> verified, string errorMessage = null)
            where TMember : class, ICanBeValidated
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Null is rejected first so that the Validate call below never runs on a null
            // reference.
            verified.IsNotNull();
            verified.Value.Validate();

            return verified;
        }

        public static IVerifiedValue<TTarget, NullableDateRangeFilter> IsValid<TTarget>(
            this IVerifiedValue<TTarget, NullableDateRangeFilter> verified)
        {
            // Each range filter runs its own Validate through Satisfies, so a skipped value is not
            // validated.
            return verified.Satisfies(it => it.Validate());
        }

        public static IVerifiedValue<TTarget, NullableIntegerRangeFilter> IsValid<TTarget>(
            this IVerifiedValue<TTarget, NullableIntegerRangeFilter> verified)
        {
            return verified.Satisfies(it => it.Validate());
        }

        public static IVerifiedValue<TTarget, DecimalRangeFilter> IsValid<TTarget>(
            this IVerifiedValue<TTarget, DecimalRangeFilter> verified)
        {
            return verified.Satisfies(it => it.Validate());
        }

        public static IVerifiedValue<TTarget, NullableDecimalRangeFilter> IsValid<TTarget>(
            this IVerifiedValue<TTarget, NullableDecimalRangeFilter> verified)
        {
            return verified.Satisfies(it => it.Validate());
        }
    }
}
