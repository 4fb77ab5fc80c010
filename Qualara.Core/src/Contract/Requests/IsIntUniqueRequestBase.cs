namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Is int unique request base.
    /// </summary>
    public abstract class IsIntUniqueRequestBase : RequestWithIdsToExclude
    {
        /// <summary>
        /// Gets or sets pattern.
        /// </summary>
        public int Pattern { get; set; }

        /// <inheritdoc/>
        public override void Validate()
        {
            // The base class validates the ids to exclude first.
            base.Validate();
            // Every int is accepted as a pattern, including 0 and negative values.
            Verify.Ensure(this, it => it.Pattern).IsAny();
        }
    }
}
