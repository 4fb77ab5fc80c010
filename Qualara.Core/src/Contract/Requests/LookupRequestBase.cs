/*
 * Base for lookup requests that carry a search pattern, optional ids to exclude and a cap on
 * results; Validate checks each of the three separately through the Verify guards.
 */
namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Lookup request base.
    /// </summary>
    public abstract class LookupRequestBase : Request, ILookupRequest
    {
        /// <summary>
        /// Search pattern.
        /// </summary>
        public required string Pattern { get; set; }

        /// <summary>
        /// Gets or sets ids to exclude.
        /// </summary>
        public Optional<List<int>> IdsToExclude { get; set; }

        /// <summary>
        /// Gets or sets max options.
        /// </summary>
        public int MaxOptions { get; set; }

        /// <inheritdoc />
        public override void Validate()
        {
            // An absent IdsToExclude passes, but a present one must be non-null and hold at least
            // one id, so an empty list fails instead of meaning no exclusions.
            Verify
                .Ensure(this, it => it.IdsToExclude)
                .IsNoneOr()
                .Satisfies(x => (x != null) && x.Any(), "Ids to exclude are empty");

            // Accepts 1 through 200 inclusive: 0 and 201 both fail.
            Verify
                .Ensure(this, it => it.MaxOptions)
                .Satisfies(x => (x > 0 && x <= 200), "Max options are not valid");

            Verify
                .Ensure(this, it => it.Pattern)
                .Is(AString.Which.IsRequired.HasMaxLength(255));
        }
    }
}
