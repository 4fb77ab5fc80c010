/*
 * Pairs an agent machine name with its current connection status.
 */
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentConnectionInfo
    {
        public string AgentMachineName { get; set; }
        public AgentConnectionStatus Status { get; set; }
    }
}
