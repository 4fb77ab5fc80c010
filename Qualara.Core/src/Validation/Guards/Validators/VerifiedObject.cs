/*
 * Entry point for verifying one target: it holds the target and hands out verified values for its
 * members or for the target itself. Member selectors are lambda expressions, so the verified value
 * carries both the member's current value and a name taken from the expression for error messages.
 * Values created by both That overloads start with skipping off.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    using System;
    using System.Linq.Expressions;
    using Contract.Api;

    public class VerifiedObject<TTarget> : IVerifiedObject<TTarget>
    {
        private readonly TTarget _target;

        public VerifiedObject(TTarget target)
        {
            _target = target;
        }

        public IVerifiedValue<TTarget, TMember> That<TMember>(Expression<Func<TTarget, TMember>> expression)
        {
            return new VerifiedValue<TTarget, TMember>(_target, expression);
        }

        /// <summary>
        /// Verifies the target as a whole under the given name, since there is no expression to
        /// take a name from.
        /// </summary>
        public IVerifiedValue<TTarget, TTarget> That(string valueName)
        {
            return new VerifiedValue<TTarget, TTarget>(_target, valueName, _target, skipValidation: false);
        }

        /// <summary>
        /// Enum members get their own verified type; the four overloads cover plain, nullable,
        /// Optional and Optional-of-nullable enum members.
        /// </summary>
        public VerifiedEnumValue<TTarget, TEnumMember> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, TEnumMember>> expression) where TEnumMember : struct, Enum
        {
            return new VerifiedEnumValue<TTarget, TEnumMember>(_target, expression);
        }

        public VerifiedEnumValue<TTarget, TEnumMember?> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, TEnumMember?>> expression) where TEnumMember : struct, Enum
        {
            return new VerifiedEnumValue<TTarget, TEnumMember?>(_target, expression);
        }

        public VerifiedEnumValue<TTarget, Optional<TEnumMember>> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, Optional<TEnumMember>>> expression) where TEnumMember : struct, Enum
        {
            return new VerifiedEnumValue<TTarget, Optional<TEnumMember>>(_target, expression);
        }

        public VerifiedEnumValue<TTarget, Optional<TEnumMember?>> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, Optional<TEnumMember?>>> expression) where TEnumMember : struct, Enum
        {
            return new VerifiedEnumValue<TTarget, Optional<TEnumMember?>>(_target, expression);
        }
    }
}
