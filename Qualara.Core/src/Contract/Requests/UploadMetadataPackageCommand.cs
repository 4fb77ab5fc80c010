/*
 * Command carrying a metadata package descriptor and its body text. Validate requires both to be
 * non-null.
 */
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.Validation.Guards;

namespace Qualara.Core.Contract.Requests
{
    public class UploadMetadataPackageCommand : Commands.Command
    {
        public required MetadataPackageDescriptor MetadataPackageDescriptor { get; init; }
        public required string MetadataPackageBody { get; init; }

        public override void Validate()
        {
            // Both checks run inside one BeginChecks scope, which is disposed when the using block
            // ends.
            using (var check = Verify.BeginChecks(this))
            {
                check.Argument(_this => _this.MetadataPackageDescriptor).NotNull();
                check.Argument(_this => _this.MetadataPackageBody).NotNull();
            }
        }
    }
}
