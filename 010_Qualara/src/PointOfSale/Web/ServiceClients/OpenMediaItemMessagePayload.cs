/*
 * Push message payload that names a media item and the agent profile to open it on.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OpenMediaItemMessagePayload : IPushMessagePayload
{
    public required int AgentProfileId { get; set; }

    public required int MediaItemId { get; set; }
}
