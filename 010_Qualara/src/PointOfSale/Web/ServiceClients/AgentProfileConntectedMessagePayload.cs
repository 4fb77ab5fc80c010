/*
 * Push message payload naming the agent profile a client connected to, with the client's
 * connection and device ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileConntectedMessagePayload : IPushMessagePayload
    {
        public int AgentProfileId { get; set; }
        public string ClientConnectionId { get; set; }
        public string ClientDeviceId { get; set; }
    }
}
