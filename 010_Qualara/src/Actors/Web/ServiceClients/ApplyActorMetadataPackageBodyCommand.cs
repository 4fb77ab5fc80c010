using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a command that applies an already packaged actor metadata payload in the target tenant.
    /// </summary>
    public class ApplyActorMetadataPackageBodyCommand : ICommandWithResult<bool>
    {
        /// <summary>
        /// Gets the packaged actor metadata payload.
        /// </summary>
        public required ActorMetadataPackageBody ActorMetadataPackageBody { get; set; }

        /// <summary>
        /// Gets the logical source service name used for metadata compatibility checks.
        /// </summary>
        public required string SourceServiceName { get; set; }
    }
}
