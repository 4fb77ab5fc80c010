namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Commands.AsyncCommands;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;
    using System.Collections.Generic;

    /// <summary>
    /// Lookup api request base.
    /// </summary>
    /// <typeparam name="TResult">Result type.</typeparam>
    public abstract class LookupApiRequestBase<TResult> : ApiRequest<IList<TResult>>, ILookupRequest
    {
        /// <summary>
        /// Search pattern.
        /// </summary>
        public required string Pattern { get; init; }

        /// <summary>
        /// Gets or sets ids to exclude.
        /// </summary>
        public Optional<List<int>> IdsToExclude { get; init; }

        /// <summary>
        /// Gets or sets max options.
        /// </summary>
        public int MaxOptions { get; init; }

        /// <inheritdoc />
        public override void Validate()
        {
            // Exclusions may be omitted. If supplied, they must be a non-empty set of valid entity
            // ids.
            Verify
                .Ensure(this, it => it.IdsToExclude)
                .IsNoneOr()
                .AreNotEmptyEntityIds();

            // MaxOptions must fall in the range 1 to 200, so both 0 and 201 fail.
            Verify
                .Ensure(this, it => it.MaxOptions)
                .IsCount(allowZero: false)
                .IsMax(200);

            // The pattern must pass the shared search-pattern rule, which is stricter than the
            // bare length check in LookupRequestBase.
            Verify
                .Ensure(this, it => it.Pattern)
                .IsSearchPattern();
        }
    }
}
