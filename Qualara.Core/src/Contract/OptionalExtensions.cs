/*
 * Helpers for Optional<T> that treat a null Optional reference as an absent value and otherwise
 * use its Value. They convert to Nullable, supply defaults, map through a converter, compare, and
 * run setters or actions only when a value is present.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Core.Contract
{
    public static class OptionalExtensions
    {
        public static Nullable<T> ToNullable<T>(this Optional<T> optional) where T : struct
        {
            return optional == null ? (Nullable<T>) null : new Nullable<T>(optional.Value);
        }

        public static T GetValueOrDefault<T>(this Optional<T> optional, T defaultValue = default(T))
        {
            return optional == null ? defaultValue : optional.Value;
        }

        public static Optional<TConvert> Convert<T, TConvert>(this Optional<T> optional, Func<T, TConvert> converter)
        {
            return optional == null ? (Optional<TConvert>) null : new Optional<TConvert>() { Value = converter(optional.Value) };
        }

        /// <summary>
        /// Two Optionals that == reports equal, such as both null, are equal. One null and one
        /// non-null are unequal. Otherwise the inner values are compared with the default equality
        /// comparer.
        /// </summary>
        public static bool EqualTo<T>(this Optional<T> self, Optional<T> other)
        {
            if (self == other)
                return true;

            if (self == null || other == null)
                return false;

            return EqualityComparer<T>.Default.Equals(self.Value, other.Value);
        }

        /// <summary>
        /// An absent optional leaves the model untouched, so a partial update sets only the
        /// supplied fields.
        /// </summary>
        public static void Update<T, TModel>(this Optional<T> optional, TModel model, Action<TModel, T> setter)
        {
            if (optional != null)
            {
                setter(model, optional.Value);
            }
        }

        public static void NullOrDo<T>(this Optional<T> optional, Action<T> handleValue)
        {
            if (optional != null)
            {
                handleValue(optional.Value);
            }
        }

        /// <summary>
        /// Unlike NullOrDo, there is no null check here: a null optional throws when its Value is
        /// read.
        /// </summary>
        public static void Then<T>(this Optional<T> optional, Action<T> perform)
        {
            perform(optional.Value);
        }
    }
}
