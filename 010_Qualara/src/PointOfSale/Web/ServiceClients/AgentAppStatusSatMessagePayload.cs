/*
 * Push message payload reporting that an agent app status was set, with its code and message.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentAppStatusSatMessagePayload : IPushMessagePayload
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
