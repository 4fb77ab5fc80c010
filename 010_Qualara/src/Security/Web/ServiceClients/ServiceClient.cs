using System.Diagnostics.CodeAnalysis;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Describes a service client by name and the address used to probe whether it is reachable.
    /// </summary>
    public class ServiceClient
    {
        public string DisplayName { get; set; }

        public string ServiceName { get; set; }

        /// <summary>
        /// Gets or sets the URI which should be called to check the availability of the ServiceClient, no matter whether it is healthy or not.
        /// It can return "Unhealthy" , but also availability errors like 404, 401 etc..
        /// </summary>
        public string Uri { get; set; }
    }
}
