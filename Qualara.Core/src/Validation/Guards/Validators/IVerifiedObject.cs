/*
 * Entry point for fluent validation of a target. That picks a member by expression or names the
 * target itself, and ThatEnumValue picks an enum member. C# overload resolution chooses among the
 * four ThatEnumValue forms by the member's type: plain enum, nullable enum, Optional of enum, or
 * Optional of nullable enum. A member typed Optional<Color?> therefore goes to the last form.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using System;
using System.Linq.Expressions;

namespace Qualara.Core.Validation.Guards.Validators
{
    public interface IVerifiedObject<TTarget>
    {
        [MustUseReturnValue]
        IVerifiedValue<TTarget, TMember> That<TMember>(Expression<Func<TTarget, TMember>> expression);

        /// <summary>
        /// Wraps the target itself as the value, labelled with the given name.
        /// </summary>
        [MustUseReturnValue]
        IVerifiedValue<TTarget, TTarget> That(string valueName);

        // Normal enum Version
        [MustUseReturnValue]
        VerifiedEnumValue<TTarget, TEnumMember> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, TEnumMember>> expression)
            where TEnumMember : struct, Enum;

        // Nullable enum Version
        [MustUseReturnValue]
        VerifiedEnumValue<TTarget, TEnumMember?> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, TEnumMember?>> expression)
            where TEnumMember : struct, Enum;

        // Optional enum Version
        [MustUseReturnValue]
        VerifiedEnumValue<TTarget, Optional<TEnumMember>> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, Optional<TEnumMember>>> expression)
            where TEnumMember : struct, Enum;

        // Optional nullable enum Version
        [MustUseReturnValue]
        VerifiedEnumValue<TTarget, Optional<TEnumMember?>> ThatEnumValue<TEnumMember>(Expression<Func<TTarget, Optional<TEnumMember?>>> expression)
            where TEnumMember : struct, Enum;
    }
}
