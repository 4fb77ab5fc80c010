/*
 * Collection checks for verified IEnumerable values: presence and emptiness, size limits, per-item
 * callbacks, zero identifiers, duplicates, enum membership and empty GUIDs. Each method throws an
 * argument or argument-null validation exception naming the collection, or returns the same
 * verified value for chaining. Every check returns without inspecting anything when SkipValidation
 * is set, and IsNullOr relies on this to let a null collection skip the rest of a chain. Several
 * checks enumerate the sequence more than once, so a lazily produced sequence is evaluated again
 * on each pass.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Extensions;

    public static class ListValidator
    {
        public static IVerifiedValue<TTarget, IEnumerable<TValue>> IsNotNullOrEmpty<TTarget, TValue>(
            this IVerifiedValue<TTarget, IEnumerable<TValue>> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Null and empty are reported differently: null as argument-null, an empty sequence as
            // a plain argument error.
            if (verified.Value == null)
            {
                throw ValidationExceptions.ArgumentNull(verified.Name, "The collection must not be null");
            }

            if (verified.Value.IsEmpty())
            {
                throw ValidationExceptions.Argument(verified.Name, "The collection must contain at least one element");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, IEnumerable<T>> IsNotEmpty<TTarget, T>(this IVerifiedValue<TTarget, IEnumerable<T>> verified)
        {
            // Same as IsNotNullOrEmpty, so a null collection also fails here.
            return verified.IsNotNullOrEmpty();
        }

        /// <summary>
        /// The skip flag lives only on the returned value, so later checks must be chained on the
        /// result; checks called on the original value still run against the null collection.
        /// </summary>
        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, IEnumerable<TValue>> IsNullOr<TTarget, TValue>(this IVerifiedValue<TTarget, IEnumerable<TValue>> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // A non-null collection gets a new verified value with skipping off; a null one
            // becomes a skipped value holding default, so every following check returns at once.
            // For example IsNullOr().MaxCount10() passes for null and checks the size otherwise.
            return verified.Value != null ?
                VerifiedValue.With(verified.Target, verified.Name, verified.Value, false) :
                VerifiedValue.Valid<TTarget, IEnumerable<TValue>>(verified.Target, verified.Name);
        }

        /// <summary>
        /// Shortcut for MaxCount with a limit of 1000; the two below do the same for 100 and 10.
        /// </summary>
        public static IVerifiedValue<TTarget, IEnumerable<T>> MaxCount1000<TTarget, T>(this IVerifiedValue<TTarget, IEnumerable<T>> verified)
        {
            return verified.MaxCount(1000);
        }

        public static IVerifiedValue<TTarget, IEnumerable<T>> MaxCount100<TTarget, T>(this IVerifiedValue<TTarget, IEnumerable<T>> verified)
        {
            return verified.MaxCount(100);
        }

        public static IVerifiedValue<TTarget, IEnumerable<T>> MaxCount10<TTarget, T>(this IVerifiedValue<TTarget, IEnumerable<T>> verified)
        {
            return verified.MaxCount(10);
        }

        public static IVerifiedValue<TTarget, IEnumerable<T>> MaxCount<TTarget, T>(this IVerifiedValue<TTarget, IEnumerable<T>> verified, int maxCount)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // The limit is inclusive: exactly maxCount items pass and one more throws. Count()
            // walks the whole sequence unless it is a collection with a known count.
            if (verified.Value.Count() > maxCount)
            {
                throw ValidationExceptions.Argument(verified.Name, $"The collection must not contain more than {maxCount} elements");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, IEnumerable<TValue>> All<TTarget, TValue>(this IVerifiedValue<TTarget, IEnumerable<TValue>> verified, Action<TValue> verify)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Items are checked in order, and the first callback that throws stops the loop, so
            // later items are not visited.
            foreach (var item in verified.Value)
            {
                verify(item);
            }

            return verified;
        }

        [Obsolete("Parameter 'verify' should be of type 'Action<TValue>' instead of 'Func<TValue, bool>'. Use another 'All' method overload instead.")]
        public static IVerifiedValue<TTarget, IEnumerable<TValue>> All<TTarget, TValue>(this IVerifiedValue<TTarget, IEnumerable<TValue>> verified, Func<TValue, bool> verify)
        {
            // Any call throws NotSupportedException; the obsolete message points callers to the
            // Action overload.
            throw new NotSupportedException();
        }

        public static IVerifiedValue<TTarget, IEnumerable<TValue>> AllValid<TTarget, TValue>(this IVerifiedValue<TTarget, IEnumerable<TValue>> verified)
            where TValue : ICanBeValidated
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            foreach (var item in verified.Value)
            {
                // Each item runs its own Validate, in order, until one throws.
                item.Validate();
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, IEnumerable<TValue>> Each<TTarget, TValue>(this IVerifiedValue<TTarget, IEnumerable<TValue>> verified, Action<IVerifiedValue<TTarget, TValue>> verify)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            foreach (var item in verified.Value)
            {
                // Each item is wrapped in its own verified value named "item of" plus the
                // collection name, with skipping off, so the callback can chain any item check;
                // for a collection named Ids an error names "item of Ids".
                verify(VerifiedValue.With(verified.Target, "item of " + verified.Name, item, false));
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, IEnumerable<int>> AreEntityIds<TTarget>(this IVerifiedValue<TTarget, IEnumerable<int>> validator)
        {
            if (validator.SkipValidation)
            {
                return validator;
            }

            // Only zero identifiers are rejected; negatives pass, as with IsEntityId for a single
            // int.
            if (validator.Value.Any(v => v == default(int)))
            {
                throw ValidationExceptions.Argument(validator.Name + ": contains Id, which is equal to 0.");
            }

            return validator;
        }

        public static IVerifiedValue<TTarget, IEnumerable<int>> AreNotEmptyEntityIds<TTarget>(
            this IVerifiedValue<TTarget, IEnumerable<int>> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }

            // Checks run in the order null, empty, then zero items, and the first failure throws.
            if (verified.Value == null)
            {
                throw ValidationExceptions.ArgumentNull(verified.Name, "The collection must not be null");
            }

            if (verified.Value.IsEmpty())
            {
                throw ValidationExceptions.Argument(verified.Name, "The collection must contain at least one element");
            }

            if (verified.Value.Any(v => v == default(int)))
            {
                throw ValidationExceptions.Argument(verified.Name, "Collection contains Id, which is equal to 0.");
            }

            return verified;
        }

        public static IVerifiedValue<TTarget, IEnumerable<T>> AreUnique<TTarget, T>(this IVerifiedValue<TTarget, IEnumerable<T>> validator)
            where T : struct
        {
            if (validator.SkipValidation)
            {
                return validator;
            }

            // Duplicates are found by comparing counts: [1, 2, 2] gives 2 distinct values against
            // 3 items and throws. Equality is the struct's default equality.
            if (validator.Value.Distinct().Count() != validator.Value.Count())
            {
                throw ValidationExceptions.Argument(validator.Name + ": contains duplicate values.");
            }

            return validator;
        }

        public static IVerifiedValue<TTarget, IEnumerable<TEnum>> ObsoleteAreEnums<TTarget, TEnum>(this IVerifiedValue<TTarget, IEnumerable<TEnum>> validator)
            where TEnum : Enum
        {
            if (validator.SkipValidation)
            {
                return validator;
            }

            var enumType = typeof(TEnum);

            // The message lists every value in the collection, not only the undefined ones.
            if (validator.Value.Any(enumValue => !EnumValidator.IsDefined(enumValue)))
            {
                throw ValidationExceptions.Argument(validator.Name + ": contains enum value (" + String.Join(",", validator.Value) + "), that is not defined in " + enumType.Name + ".");
            }

            return validator;
        }

        private static IVerifiedValue<TTarget, IEnumerable<TEnum>> AreEnums<TTarget, TEnum>(this IVerifiedValue<TTarget, IEnumerable<TEnum>> validator)
            where TEnum : Enum
        {
            // Membership is checked first through ObsoleteAreEnums; the reassignment keeps the
            // same verified value, which that method returns.
            validator = validator.ObsoleteAreEnums();

            if (validator.SkipValidation)
            {
                return validator;
            }

            // Groups equal values, keeps those seen more than once and sorts them by enum value,
            // so each repeated value is listed once, in ascending order, however often it repeats.
            var duplicates = validator.Value
                .GroupBy(it => it)
                .Where(it => it.Count() > 1)
                .Select(it => it.Key)
                .OrderBy(it => it)
                .ToList();

            if (duplicates.Any())
            {
                throw ValidationExceptions.Argument(validator.Name + ": following values occur more then once: (" + String.Join(",", duplicates) + ").");
            }

            return validator;
        }

        public static IVerifiedValue<TTarget, IEnumerable<TEnum>> AreNotEmptyEnums<TTarget, TEnum>(this IVerifiedValue<TTarget, IEnumerable<TEnum>> validator)
            where TEnum : Enum
        {
            if (validator.SkipValidation)
            {
                return validator;
            }

            // Both calls are made for their exceptions; each returns the same verified value, so
            // their results are not needed.
            validator.IsNotEmpty();
            validator.AreEnums();

            return validator;
        }

        public static IVerifiedValue<TTarget, IEnumerable<TEnum?>> AreNotEmptyNullableEnums<TTarget, TEnum>(this IVerifiedValue<TTarget, IEnumerable<TEnum?>> validator)
            where TEnum : struct, Enum
        {
            if (validator.SkipValidation)
            {
                return validator;
            }

            validator.IsNotEmpty();

            // Null items are allowed; only present values must be defined members of TEnum.
            if (validator.Value.Any(it => it.HasValue && !EnumValidator.IsDefined(it.GetValueOrDefault())))
            {
                throw ValidationExceptions.Argument(validator.Name + ": contains enum value (" + String.Join(",", validator.Value) + "), that is not defined in " + typeof(TEnum).Name + ".");
            }
            // The duplicate check includes nulls, so two null items count as a duplicate.
            if (validator.Value.Distinct().Count() != validator.Value.Count())
            {
                throw ValidationExceptions.Argument(validator.Name + ": contains duplicate values.");
            }

            return validator;
        }

        public static IVerifiedValue<TTarget, IEnumerable<Guid>> AreNotEmpty<TTarget>(this IVerifiedValue<TTarget, IEnumerable<Guid>> validator)
        {
            if (validator.SkipValidation)
            {
                return validator;
            }

            // Any Guid.Empty item fails; an empty collection passes.
            if (validator.Value.Any(v => v == Guid.Empty))
            {
                throw ValidationExceptions.Argument(validator.Name + ": contains empty GUID.");
            }

            return validator;
        }
    }
}
