namespace Qualara.Core.Contract.Requests
{
    using Qualara.Core.Contract.Api.Metadata;
    using Qualara.Core.Contract.Commands;
    using Qualara.Core.Validation.Guards;
    using Qualara.Core.Validation.Guards.Validators;

    /// <summary>
    /// Command to request from destination system to load changes
    /// in its metadata from source system.
    /// </summary>
    public class NotifyServiceMetadataUpdatedCommand : Command
    {
        /// <summary>
        /// Gets or sets metadata package descriptor.
        /// </summary>
        public required MetadataPackageDescriptor MetadataPackageDescriptor { get; init; }

        /// <summary>
        /// Gets or sets metadata package name.
        /// </summary>
        public required string Name { get; init; }

        /// <inheritdoc/>
        public override void Validate()
        {
            // The package name must be non-blank.
            Verify
                .Ensure(this, it => it.Name)
                .IsNotEmptyOrWhiteSpace();

            // The descriptor is checked for null before its members are read by the checks below.
            Verify
                .Ensure(this, it => it.MetadataPackageDescriptor)
                .IsNotNull();

            // Both service names are required so that the destination knows where to load from and
            // which service is meant to receive the package.
            Verify
                .Ensure(this, it => it.MetadataPackageDescriptor.DestinationServiceName)
                .IsNotEmptyOrWhiteSpace();

            Verify
                .Ensure(this, it => it.MetadataPackageDescriptor.SourceServiceName)
                .IsNotEmptyOrWhiteSpace();

            // The hash identifies the package body, matching the Hash that
            // GetMetadataPackageBodyRequest requires.
            Verify
                .Ensure(this, it => it.MetadataPackageDescriptor.Hash)
                .IsNotEmptyOrWhiteSpace();
        }
    }
}
