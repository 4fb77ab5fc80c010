namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Is string unique request base.
    /// </summary>
    public abstract class IsStringUniqueRequestBase : RequestWithIdsToExclude, IIsStringUniqueRequest
    {
        /// <summary>
        /// Gets or sets pattern.
        /// </summary>
        public required string Pattern { get; set; }

        /// <inheritdoc/>
        public override void Validate()
        {
            // The base class validates the ids to exclude before the pattern is checked.
            base.Validate();
            // The pattern is required. No length limit is applied here.
            Verify.Ensure(this, it => it.Pattern).Is(AString.Which.IsRequired);
        }
    }
}
