namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Extensions;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;
    using System.Collections.Generic;

    /// <summary>
    /// Base class for searching entities method in a metadata controller.
    /// </summary>
    public abstract class GetMetadataEntitiesRequestBase : Request, IGetEntitiesRequest
    {
        /// <summary>
        /// Gets or sets ids to get.
        /// </summary>
        public Optional<IList<int>> Ids { get; set; }

        /// <summary>
        /// Gets or sets ids to exclude.
        /// </summary>
        public Optional<IList<int>> IdsToExclude { get; set; }

        /// <inheritdoc />
        public override void Validate()
        {
            // Ids may be omitted. If present, the list must be non-null, non-empty and hold at
            // most 200 entries, so 201 ids fail.
            Verify
                .Ensure(this, it => it.Ids)
                .IsNoneOr()
                .IsNotNullOrEmpty()
                .MaxCount(200);

            // Exclusions may be omitted. If present, the list must be non-empty, but it has no
            // count limit.
            Verify
                .Ensure(this, it => it.IdsToExclude)
                .IsNoneOr()
                .Satisfies(i => !i.IsNullOrEmpty());
        }
    }
}
