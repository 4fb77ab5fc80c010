/*
 * Push payload asking for a card reader operation to be aborted, identified by a nullable
 * operation id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationAbortRequestedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? OperationId { get; set; }
}
