/*
 * Factory methods and a subclass that mark a verified value as an enum, so the VerifiedEnumValue
 * overloads, such as those in OptionalValidatorEx, are chosen. With passes forceValid straight to
 * the constructor's skipValidation parameter. Valid uses that with the type's default value,
 * producing a wrapper flagged to skip validation.
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Validation.Guards.Validators
{
    public static class VerifiedEnumValue
    {
        /// <summary>
        /// Builds the wrapper from a property expression on target and hands it back typed as
        /// IVerifiedValue.
        /// </summary>
        internal static IVerifiedValue<TTarget, TValue> ExtractFrom<TTarget, TValue>(TTarget target, Expression<Func<TTarget,TValue>> argumentExpression)
        {
            return new VerifiedEnumValue<TTarget, TValue>(target, argumentExpression);
        }

        internal static VerifiedEnumValue<TTarget, TValue> With<TTarget, TValue>(TTarget target, string name, TValue value, bool forceValid)
        {
            return new VerifiedEnumValue<TTarget, TValue>(target, name, value, forceValid);
        }

        internal static VerifiedEnumValue<TTarget, TValue> Valid<TTarget, TValue>(TTarget target, string name)
        {
            return VerifiedEnumValue.With<TTarget, TValue>(target, name, default, forceValid: true);
        }
    }

    public class VerifiedEnumValue<TTarget, TEnum> : VerifiedValue<TTarget, TEnum>
    {
        internal VerifiedEnumValue(TTarget target, Expression<Func<TTarget,TEnum>> expression, bool skipValidation = false)
            : base(target, expression, skipValidation){

        }

        internal VerifiedEnumValue(TTarget target, string argName, TEnum argValue, bool skipValidation = false)
            : base(target, argName, argValue, skipValidation)
        {

        }
    }
}
