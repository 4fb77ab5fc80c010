using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.EventBus;

namespace Qualara.Core.ServiceImpl.Events
{
    /// <summary>
    /// Event informing, that particular service is online and ready to serve requests.
    /// </summary>
    public class ServiceIsOnline: IEvent
    {
        /// <summary>
        /// Name of the service that raised the event.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Full set of services currently online. Matching is by exact, case-sensitive string
        /// equality.
        /// </summary>
        public required IReadOnlyList<string> OnlineServices { get; set; }

        public bool IsOnline(string serviceName) => OnlineServices.Any(onlineService => onlineService == serviceName);

        /// <summary>
        /// An empty serviceNames list yields true.
        /// </summary>
        public bool AllOnline(IReadOnlyList<string> serviceNames) =>
            serviceNames.All(IsOnline);
    }

    /// <summary>
    /// Event informing, that particular service updated its metadata package.
    /// </summary>
    public class ServiceMetadataUpdatedEvent: IEvent
    {
        public string Name { get; set; }

        public MetadataPackageDescriptor MetadataPackageDescriptor { get; set; }
    }
}
