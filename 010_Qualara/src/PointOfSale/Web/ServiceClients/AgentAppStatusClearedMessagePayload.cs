/*
 * Push message payload reporting that the agent app status identified by Code was cleared.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentAppStatusClearedMessagePayload : IPushMessagePayload
    {
        public String Code { get; set; }
    }
}
