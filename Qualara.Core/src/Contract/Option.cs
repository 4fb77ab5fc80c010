/*
 * An optional value that is either Some, wrapping a value, or the shared None instance. Reading
 * Value on None throws InvalidOperationException, so callers check IsSome first. The static Option
 * class supplies type-inferred factories.
 */
using System;

namespace Qualara.Core.Contract
{
    /// <summary>
    /// Optional monad  
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Option<T>
    {
        private readonly T _value;
        private readonly bool _isSome;

        /// <summary>
        /// Private, so the absent state is reached only through the shared static None instance.
        /// </summary>
        Option()
        {
            _isSome = false;
        }

        /// <summary>
        /// Any value, null included, produces a Some.
        /// </summary>
        public Option(T value)
        {
            _value = value;
            _isSome = true;
        }

        public static readonly Option<T> None = new Option<T>();

        public bool IsSome => _isSome;

        public T Value => _isSome ? _value : throw new InvalidOperationException("Can't retrieve value from None option instance");
    }

    public static class Option
    {
        public static Option<T> Some<T>(T val)
        {
            return new Option<T>(val);
        }

        public static Option<T> None<T>()
        {
            return Option<T>.None;
        }
    }
}
