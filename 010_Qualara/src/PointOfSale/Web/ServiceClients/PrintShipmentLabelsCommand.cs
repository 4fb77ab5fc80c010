/*
 * Command to print shipment labels by id through an agent profile; both values are required and
 * the result is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PrintShipmentLabelsCommand : ICommandWithResult<Unit>
{
    public required int AgentProfileId { get; set; }
    
    public required IReadOnlyList<int> ShipmentLabelIds { get; set; }
}
