/*
 * Push payload carrying the status texts for an operation. The constructor starts Statuses as an
 * empty list, so it is not null after construction.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationStatusUpdatedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? OperationId { get; set; }
    public IList<string> Statuses { get; set; }
    public CardReaderOperationStatusUpdatedMessagePayload()
    {
        Statuses = new List<string>();
    }
}
