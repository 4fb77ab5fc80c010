/*
 * Push payload reporting that a card reader operation was cancelled, identified by a nullable
 * operation id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationCancelledMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? OperationId { get; set; }
}
