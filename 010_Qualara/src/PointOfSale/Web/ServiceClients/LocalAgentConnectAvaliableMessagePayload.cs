/*
 * Empty push message payload; only its type tells this message apart.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LocalAgentConnectAvaliableMessagePayload : IPushMessagePayload
{
}
