using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Qualara.Core.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Cached on first use. Two threads running at the same time may both look it up, which is
        /// harmless.
        /// </summary>
        private static MethodInfo _miMemberwiseClone;

        public static bool In<T>(this T searched, IEnumerable<T> enumerable)
        {
            // Compares with the default comparer, so null elements match a null search value.
            return enumerable.Any(item => EqualityComparer<T>.Default.Equals(item, searched));
        }

        public static bool NotIn<T>(this T searched, IEnumerable<T> enumerable)
        {
            // Returns true for an empty sequence.
            return enumerable.All(item => !EqualityComparer<T>.Default.Equals(item, searched));
        }

        public static bool In<T>(this T searched, params T[] array)
        {
            return searched.In((IEnumerable<T>) array);
        }

        public static bool NotIn<T>(this T searched, params T[] array)
        {
            return searched.NotIn((IEnumerable<T>) array);
        }

        /// <summary>
        ///     Creates a task with the current object as the result.
        /// </summary>
        /// <typeparam name="T">Type of the <paramref name="value" /></typeparam>
        /// <param name="value">The value to construct the task as</param>
        public static Task<T> AsTask<T>(this T value)
        {
            return Task.FromResult(value);
        }

        /// <summary>
        ///     Do a shallow clone of the object.
        /// </summary>
        /// <typeparam name="T">Type of the returned value</typeparam>
        /// <param name="original">The object to clone</param>
        /// <returns>
        ///     The returned type can be different from the called T, eg. if the T is an interface or a base class that
        ///     doesn't
        ///     implement ICloneable. Due to that the ShallowClone have to be an extension method as #function template arg
        ///     cannot currently
        ///     return a different type than we call it on
        ///     http://stackoverflow.com/questions/4906066/generic-extension-method/4907308#4907308
        /// </returns>
        public static T ShallowClone<T>(this T original)
        {
            // A null reference, or a struct that equals its default value, returns the default
            // without cloning.
            if (EqualityComparer<T>.Default.Equals(original, default(T)))
                return default(T);

            // Cache the method to reuse of further called (reflection is a really expensive operation in .net)
            if (_miMemberwiseClone == null)
                _miMemberwiseClone = typeof(object).GetMethod("MemberwiseClone",
                                          BindingFlags.Instance | BindingFlags.NonPublic);

            // MemberwiseClone copies fields one level deep, so reference fields stay shared with
            // the original.
            var clone = _miMemberwiseClone.Invoke(original, null);

            return (T) clone;
        }
    }
}
