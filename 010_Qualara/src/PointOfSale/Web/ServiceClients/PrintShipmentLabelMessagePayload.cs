/*
 * Push payload naming an agent profile and the ids of the shipment labels to print.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintShipmentLabelMessagePayload : IPushMessagePayload
{
    public int AgentProfileId { get; set; } // cannot be optional

    public IReadOnlyList<int> ShipmentLabelIds { get; set; }
}
