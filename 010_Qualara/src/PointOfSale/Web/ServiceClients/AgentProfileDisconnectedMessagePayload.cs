/*
 * Push message payload naming the agent profile a client disconnected from, with the client's
 * connection and device ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileDisconnectedMessagePayload : IPushMessagePayload
    {
        public int AgentProfileId { get; set; }
        public string ClientConnectionId { get; set; }
        public string ClientDeviceId { get; set; }
    }
}
