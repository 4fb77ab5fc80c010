/*
 * Push message payload with no members; it signals only that an agent profile changed.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfileChangedMessagePayload : IPushMessagePayload
    {
    }
}
