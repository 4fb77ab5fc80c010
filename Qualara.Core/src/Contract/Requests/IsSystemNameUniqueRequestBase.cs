namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Is system name unique request base.
    /// </summary>
    public abstract class IsSystemNameUniqueRequestBase : IsStringUniqueRequestBase
    {
    }
}
