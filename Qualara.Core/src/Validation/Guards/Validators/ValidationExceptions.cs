/*
 * Factories that build, but do not throw, the standard argument exceptions used by the validators,
 * so call sites write throw ValidationExceptions.Argument(...). MustUseReturnValue marks that a
 * call whose result is discarded raises nothing.
 */
using System;
using System.ComponentModel;

namespace Qualara.Core.Validation.Guards.Validators
{
    public class ValidationExceptions
    {
        [Contract.Api.Attributes.MustUseReturnValue]
        public static Exception Argument(string message)
        {
            return new ArgumentException(message);
        }

        [Contract.Api.Attributes.MustUseReturnValue]
        public static Exception Argument(string paramName, string message)
        {
            return new ArgumentException(message, paramName);
        }

        [Contract.Api.Attributes.MustUseReturnValue]
        public static Exception ArgumentNull(string paramName, string message)
        {
            return new ArgumentNullException(paramName, message);
        }

        [Contract.Api.Attributes.MustUseReturnValue]
        public static Exception ArgumentNull(string paramName)
        {
            return new ArgumentNullException(paramName);
        }

        [Contract.Api.Attributes.MustUseReturnValue]
        public static Exception InvalidEnumArgument(string message)
        {
            return new InvalidEnumArgumentException(message);
        }

        [Contract.Api.Attributes.MustUseReturnValue]
        public static Exception ArgumentOutOfRange(string paramName, object value, string message)
        {
            return new ArgumentOutOfRangeException(paramName, value, message);
        }
    }
}
