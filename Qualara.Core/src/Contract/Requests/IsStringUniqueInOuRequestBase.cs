namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Is string unique in OU request base.
    /// </summary>
    public abstract class IsStringUniqueInOuRequestBase : IsStringUniqueRequestBase
    {
        /// <summary>
        /// Gets or sets organizational unit id.
        /// </summary>
        public int OrganizationalUnitId { get; set; }

        /// <inheritdoc/>
        public override void Validate()
        {
            // The base checks for the pattern and the exclusions run before the organizational
            // unit check.
            base.Validate();
            // The organizational unit id must be a valid entity id. Leaving it at 0 fails that
            // rule.
            Verify.Ensure(this, it => it.OrganizationalUnitId).IsEntityId();
        }
    }
}
