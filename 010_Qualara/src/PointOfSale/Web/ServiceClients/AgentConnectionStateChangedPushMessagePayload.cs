/*
 * Push message payload announcing that the connection state of the agent with the given AgentId
 * changed.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentConnectionStateChangedPushMessagePayload : IPushMessagePayload
    {
        public string AgentId { get; set; }

        public AgentConnectionStateChangedPushMessagePayload()
        {
        }
    }
}
