
/*
 * Object that validates itself through a parameterless Validate call.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
    public interface ICanBeValidated
    {
        void Validate();
    }
}
