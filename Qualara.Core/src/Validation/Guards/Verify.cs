/*
 * Guards for validating requests. Verify's methods wrap a value together with a reported name,
 * either taken from a member expression or given explicitly, and the validator extensions then
 * check the wrapped value. BeginChecks works differently: it returns a context whose Argument
 * checks do not throw but record their failures. Disposing that context throws all recorded
 * failures together, so a caller can see several problems at once.
 */
namespace Qualara.Core.Validation.Guards
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Response.Exceptions;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Entry point of the guards: each call wraps a value with its name, and the validator
    /// extensions check it.
    /// </summary>
    public static class Verify
    {
        /// <summary>
        /// Reads a member of the target; the member name is the name reported on failure.
        /// </summary>
        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, TValue> Ensure<TTarget, TValue>(TTarget target, Expression<Func<TTarget, TValue>> argumentExpression)
        {
            return VerifiedValue.ExtractFrom(target, argumentExpression);
        }

        [MustUseReturnValue]
        public static VerifiedEnumValue<TTarget, TEnum> EnsureEnumValue<TTarget, TEnum>(TTarget target, Expression<Func<TTarget, TEnum>> argumentExpression)
        {
            return new VerifiedEnumValue<TTarget, TEnum>(target, argumentExpression);
        }

        [MustUseReturnValue]
        public static IVerifiedValue<TValue, TValue> That<TValue>(TValue value, string name)
        {
            // The value serves as both the target and the checked value, and the name is whatever
            // the caller passes in.
            return VerifiedValue.With(value, name, value, forceValid: false);
        }

        [MustUseReturnValue]
        public static IVerifiedObject<TTarget> On<TTarget>(TTarget target)
        {
            return new VerifiedObject<TTarget>(target);
        }

        /// <summary>
        /// Collects the failures of the checks made on the returned context; disposing it throws
        /// them together as one RequestValidationException.
        /// </summary>
        public static GuardErrorContext<TTarget> BeginChecks<TTarget>(TTarget target)
        {
            return new GuardErrorContext<TTarget>(target);
        }
    }

    public static class VerifyExtensions
    {
        [MustUseReturnValue]
        public static IVerifiedValue<TTarget, TValue> Ensure<TTarget, TValue>(this TTarget target, Expression<Func<TTarget, TValue>> argumentExpression)
        {
            // Lets a caller write target.Ensure(it => it.Member), which runs exactly the same path
            // as Verify.Ensure.
            return Verify.Ensure(target, argumentExpression);
        }
    }

    public sealed class GuardErrorContext<TTarget> : IGuardErrorContext, IDisposable
    {
        private readonly TTarget _target;
        /// <summary>
        /// Failures collect here in the order the checks ran, and they are reported only when
        /// ReportErrors runs.
        /// </summary>
        private readonly List<Exception> _errors = new List<Exception>();

        internal GuardErrorContext(TTarget target)
        {
            _target = target;
        }

        public ArgumentCheck<TValue> Argument<TValue>(Expression<Func<TTarget, TValue>> argumentExpression)
        {
            // Reads the member from the target captured at construction, so every check in one
            // context applies to the same object.
            return new ArgumentCheck<TValue>(this, VerifiedValue.ExtractFrom(_target, argumentExpression));
        }

        public void AddError(Exception ex)
        {
            _errors.Add(ex);
        }

        public void ReportErrors()
        {
            if (_errors.Count > 0)
            {
                // The exception is thrown only if at least one check failed. With no errors,
                // ReportErrors returns quietly.
                throw new RequestValidationException(_errors);
            }
        }

        public void Dispose()
        {
            // Because Dispose throws, a using block around the checks ends in
            // RequestValidationException. If the block is already exiting because of another
            // exception, this throw replaces that exception.
            ReportErrors();
        }

        public sealed class ArgumentCheck<TValue>
        {
            private readonly IGuardErrorContext _context;
            private readonly IVerifiedValue<TTarget, TValue> _verified;

            internal ArgumentCheck(IGuardErrorContext context, IVerifiedValue<TTarget, TValue> verified)
            {
                _context = context;
                _verified = verified;
            }

            public void NotNull()
            {
                // Records the failure under the member's name and returns, so later checks in the
                // same context still run.
                if (_verified.Value == null)
                {
                    _context.AddError(ValidationExceptions.ArgumentNull(_verified.Name));
                }
            }
        }
    }
}
