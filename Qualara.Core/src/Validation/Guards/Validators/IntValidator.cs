/*
 * Integer checks for verified int and int? values. Bounds are expressed as an AnInt spec and
 * evaluated by Matches, which collects a message for each bound broken and throws with all of them
 * joined. Nullable overloads let null through and otherwise re-verify the unwrapped int under the
 * same name with the matching non-nullable check. The remaining checks encode fixed rules for
 * identifiers, counts, order numbers, percentages and minutes of a day, each throwing an argument
 * error when its rule is broken.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class IntValidator
    {
        public static IVerifiedValue<TTarget, int> IsMin<TTarget>(this IVerifiedValue<TTarget, int> verified, int minimum)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            // Builds a spec with only a lower bound; the check is inclusive, so a value equal to
            // minimum passes.
            verified.Is(AnInt.Which.IsMin(minimum));

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsMax<TTarget>(this IVerifiedValue<TTarget, int> verified, int maximum)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            // Builds a spec with only an upper bound, inclusive like IsMin.
            verified.Is(AnInt.Which.IsMax(maximum));

            return verified;
        }

        public static IVerifiedValue<TTarget, int?> IsMin<TTarget>(this IVerifiedValue<TTarget, int?> verified, int minimum)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            // Null counts as valid here; callers that need a value must put IsNotNull before this
            // check.
            if (!verified.Value.HasValue)
            {
                return verified;
            }

            // The unwrapped value is checked by the int overload under the original name, so
            // errors read the same as for a plain int.
            Verify.That(verified.Value.Value, verified.Name).IsMin(minimum);

            return verified;
        }

        public static IVerifiedValue<TTarget, int?> IsMax<TTarget>(this IVerifiedValue<TTarget, int?> verified, int maximum)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            if (!verified.Value.HasValue)
            {
                return verified;
            }

            Verify.That(verified.Value.Value, verified.Name).IsMax(maximum);

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsInRange<TTarget>(this IVerifiedValue<TTarget, int> verified, int minimum, int maximum)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            // Both bounds go into one spec and are checked in a single Matches call; for 150 with
            // range 0 to 100 the message contains "Maximum allowed value: 100. Actual value: 150."
            verified.Is(AnInt.Which.IsMin(minimum).IsMax(maximum));

            return verified;
        }

        public static IVerifiedValue<TTarget, int?> IsInRange<TTarget>(this IVerifiedValue<TTarget, int?> verified, int minimum, int maximum)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            if (!verified.Value.HasValue)
            {
                return verified;
            }

            Verify.That(verified.Value.Value, verified.Name).IsInRange(minimum, maximum);

            return verified;
        }

        public static IVerifiedValue<TTarget, int> Is<TTarget>(this IVerifiedValue<TTarget, int> verified, AnInt anInt)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            var result = verified.Matches(anInt);

            if (result.HasErrors)
            {
                throw ValidationExceptions.Argument(result.ToErrorMessage());
            }

            return verified;
        }

        /// <summary>
        /// Compares the value against each bound the spec defines; an unset bound is ignored. With
        /// Min 10 and Max 5, a value of 7 breaks both, and both messages are joined with a comma.
        /// </summary>
        public static VerificationResult Matches<TTarget>(this IVerifiedValue<TTarget, int> verified, AnInt anInt)
        {
            AnInt.IIntSpec spec = anInt;

            List<string> errors = new List<string>();

            if (spec.Max.HasValue && verified.Value > spec.Max.GetValueOrDefault())
            {
                // Max is checked before Min, so when both fail the maximum message comes first.
                errors.Add($"Maximum allowed value: {spec.Max}. Actual value: {verified.Value}.");
            }
            if (spec.Min.HasValue && verified.Value < spec.Min.GetValueOrDefault())
            {
                errors.Add($"Minimum allowed value: {spec.Min}. Actual value: {verified.Value}.");
            }

            if (errors.Any())
            {
                // Any broken bound throws here, with the value name, a colon and the joined
                // messages.
                throw ValidationExceptions.Argument(verified.Name + " : " + String.Join(", ", errors));
            }

            return new VerificationResult(verified.Name, errors);
        }

        public static IVerifiedValue<TTarget, int?> IsEntityId<TTarget>(this IVerifiedValue<TTarget, int?> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            if (!verified.Value.HasValue)
            {
                return verified;
            }

            Verify.That(verified.Value.Value, verified.Name).IsEntityId();

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsEntityId<TTarget>(this IVerifiedValue<TTarget, int> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Only zero is rejected; negative identifiers pass this check.
            if (verified.Value == 0)
            {
                throw ValidationExceptions.Argument(verified.Name + " should not be 0");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, int?> IsCount<TTarget>(this IVerifiedValue<TTarget, int?> verified, bool allowZero = false)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Null passes; a present value goes through the int IsCount with the same allowZero
            // setting.
            if (!verified.Value.HasValue)
            {
                return verified;
            }

            Verify.That(verified.Value.Value, verified.Name).IsCount(allowZero);

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsCount<TTarget>(this IVerifiedValue<TTarget, int> verified, bool allowZero = false)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Negative counts always fail; zero fails unless allowZero is true, so IsCount() on 0
            // throws while IsCount(allowZero: true) on 0 passes.
            if (verified.Value < 0)
            {
                throw ValidationExceptions.Argument(verified.Name + ": a count cannot be less then 0");
            }

            if (verified.Value == 0 && !allowZero)
            {
                throw ValidationExceptions.Argument(verified.Name + ": a count cannot be = 0");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsOrderNumber<TTarget>(this IVerifiedValue<TTarget, int> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Zero is a valid order number; only negatives are rejected.
            if (verified.Value < 0)
            {
                throw ValidationExceptions.Argument(verified.Name + ": an order number should be bigger than or equal to 0");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsPositive<TTarget>(this IVerifiedValue<TTarget, int> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Zero fails here, unlike IsNotNegative below, which accepts it.
            if (verified.Value <= 0)
            {
                throw ValidationExceptions.Argument(verified.Name + ": number should be bigger than 0");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsNotNegative<TTarget>(this IVerifiedValue<TTarget, int> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            if (verified.Value < 0)
            {
                throw ValidationExceptions.Argument(verified.Name + ": number should not be lesser than 0");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsPercent<TTarget>(
            this IVerifiedValue<TTarget, int> verified, 
            bool allowZero)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Inclusive range 1 to 100, or 0 to 100 when allowZero is true; 100 itself passes.
            Verify.That(verified.Value, verified.Name)
                .IsMin(allowZero ? 0 : 1)
                .IsMax(100);

            return verified;
        }

        public static IVerifiedValue<TTarget, int> IsMinutesInDay<TTarget>(
            this IVerifiedValue<TTarget, int> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Inclusive bounds, so both 0 and 1440 are accepted while 1441 throws through the spec
            // check.
            verified.IsMin(0).IsMax(1440);

            return verified;
        }
    }
}
