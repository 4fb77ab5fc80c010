/*
 * Creates and holds verified values: a target, a named value taken from it, and a flag that makes
 * every check return without inspecting the value. Values come either from a member expression,
 * compiled through a delegate cache and run on the target at construction, or directly from a name
 * and value supplied by the validators.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    using System;
    using System.Linq.Expressions;

    public static class VerifiedValue
    {
        internal static IVerifiedValue<TTarget, TValue> ExtractFrom<TTarget, TValue>(TTarget target, Expression<Func<TTarget, TValue>> argumentExpression)
        {
            return new VerifiedValue<TTarget, TValue>(target, argumentExpression);
        }

        /// <summary>
        /// forceValid becomes SkipValidation, so true yields a value that every check lets through.
        /// </summary>
        internal static IVerifiedValue<TTarget, TValue> With<TTarget, TValue>(TTarget target, string name, TValue value, bool forceValid)
        {
            return new VerifiedValue<TTarget, TValue>(target, name, value, forceValid);
        }

        internal static IVerifiedValue<TTarget, TValue> Valid<TTarget, TValue>(TTarget target, string name)
        {
            // A skipped value holding the type's default, used where checking should stop, such as
            // a null collection in IsNullOr.
            return VerifiedValue.With(target, name, default(TValue), true);
        }
    }

    public class VerifiedValue<TTarget, TValue> : IVerifiedValue<TTarget, TValue>
    {
        internal VerifiedValue(TTarget target, string argName, TValue argValue, bool skipValidation = false)
        {
            Constructor(target, argName, argValue, skipValidation);
        }

        public VerifiedValue(TTarget target, Expression<Func<TTarget, TValue>> expression, bool skipValidation = false)
        {
            // The value is read once here; later changes to the target's member are not reflected
            // in Value.
            Constructor(target, GetPropertyNameOrBodyString(expression), DelegatesCache.GetCompiledDelegate(expression).Invoke(target), skipValidation);
        }

        private void Constructor(TTarget target, string name, TValue value, bool skipValidation)
        {
            Target = target;
            Name = name;
            Value = value;

            SkipValidation = skipValidation;
        }

        public TTarget Target { get; private set; }

        public TValue Value { get; private set; }

        public string Name { get; private set; }

        public bool SkipValidation { get; private set; }

        /// <summary>
        /// For x =&gt; x.Count this returns "Count"; for x =&gt; x.Address.City only the last
        /// member, "City"; any other body, such as a method call, falls back to the expression
        /// text.
        /// </summary>
        private static string GetPropertyNameOrBodyString(LambdaExpression expression)
        {
            var memberExpression = expression.Body as MemberExpression;

            if (memberExpression != null)
            {
                return memberExpression.Member.Name;
            }

            return expression.Body.ToString();
        }
    }
}
