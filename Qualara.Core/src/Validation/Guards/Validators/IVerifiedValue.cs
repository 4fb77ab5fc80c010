/*
 * Value under validation, together with its target, its name and a flag to skip validation.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    public interface IVerifiedValue<out TTarget, out TValue>
    {
        TTarget Target { get; }

        TValue Value { get; }

        string Name { get; }

        bool SkipValidation { get; }
    }
}
