/*
 * Message holding a snapshot of a tenant's deployment progress: one ServiceFlags mask for each
 * init stage, plus the online and requested services and the finished model inits. IsTenantReady
 * checks a list of service names against these masks.
 */
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Service.Messaging;
using Qualara.Core.ServiceContracts;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Tenant.Deployment.Messages
{
    public class TenantDeploymentStateChanged : Message
    {
        private ServiceFlags _requestedServices;

        public required TenantDescriptor TenantDescriptor { get; set; }

        public required ServiceFlags DatabaseInitCompletedMask { get; set; }

        public required ServiceFlags SourceMetadataInitCompletedMask { get; set; }

        public required ServiceFlags MetadataInitCompletedMask { get; set; }

        public required ServiceFlags ModelInitCompletedMask { get; set; }

        public required ServiceFlags OnlineServicesFlags { get; set; }

        public required List<ModelInitName> CompletedModelInits { get; set; }

        public required ServiceFlags RequestedServices
        {
            // When no requested services were set but some database inits have completed, those
            // services stand in. A None value together with a non-empty database mask returns the
            // database mask.
            get => _requestedServices == ServiceFlags.None && DatabaseInitCompletedMask != ServiceFlags.None
                ? DatabaseInitCompletedMask
                : _requestedServices;

            set => _requestedServices = value;
        }

        public override string ToString()
            => $"{nameof(TenantDeploymentStateChanged)}: {TenantDescriptor}";

        /// <summary>
        /// Returns ready only if the flags for the given names pass MatchesAll on the requested
        /// mask, the online mask and all four init masks; CompletedModelInits is not checked.
        /// </summary>
        public bool IsTenantReady(IReadOnlyList<string> services)
        {
            var requestMask = ServiceNames.GetFlagsForNames(services.ToList());

            return RequestedServices.MatchesAll(requestMask)
                && OnlineServicesFlags.MatchesAll(requestMask)
                && DatabaseInitCompletedMask.MatchesAll(requestMask)
                && SourceMetadataInitCompletedMask.MatchesAll(requestMask)
                && MetadataInitCompletedMask.MatchesAll(requestMask)
                && ModelInitCompletedMask.MatchesAll(requestMask);
        }
    }
}
