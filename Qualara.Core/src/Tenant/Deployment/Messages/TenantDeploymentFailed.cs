/*
 * Message reporting a failed tenant deployment; it names only the service.
 */
using Qualara.Core.Contract.Service.Messaging;

namespace Qualara.Core.Tenant.Deployment.Messages
{
    public class TenantDeploymentFailed : Message
    {
        public string ServiceName { get; set; }
    }
}
