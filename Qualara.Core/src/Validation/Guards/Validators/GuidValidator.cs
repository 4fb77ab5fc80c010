/*
 * Rejects Guid.Empty for a verified Guid, throwing an argument error whose message shows the empty
 * value, and otherwise, or when skipping is set, returns the value unchanged.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    using System;

    public static class GuidValidator
    {
        public static IVerifiedValue<TTarget, Guid> IsNotEmpty<TTarget>(this IVerifiedValue<TTarget, Guid> verified)
        {
            if (verified.SkipValidation)
            {
                return verified;
            }
            
            if (verified.Value.Equals(Guid.Empty))
            {
                throw ValidationExceptions.Argument(verified.Name, $"Value is empty ({Guid.Empty})");
            }

            return verified;
        }
    }
}
