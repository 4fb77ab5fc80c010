namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Request for metadata package body.
    /// </summary>
    public class GetMetadataPackageBodyRequest : Request
    {
        /// <summary>
        /// Gets or sets destination service name.
        /// </summary>
        public required string DestinationServiceName { get; init; }

        /// <summary>
        /// Gets or sets package hash.
        /// </summary>
        public required string Hash { get; init; }

        /// <inheritdoc />
        public override void Validate()
        {
            // The destination service name and the hash together identify the package. Both must
            // hold visible characters.
            Verify
                .Ensure(this, it => it.DestinationServiceName)
                .IsNotEmptyOrWhiteSpace();

            // A hash made only of whitespace is rejected in the same way as an empty one.
            Verify
                .Ensure(this, it => it.Hash)
                .IsNotEmptyOrWhiteSpace();
        }
    }
}
