/*
 * Push payload reporting a failed card reader operation with an error text and a
 * ShouldTryOfflineMode flag. Its members match AutomaticPaymentFailedMessagePayload.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationFailedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? ErrorMessage { get; set; }
    public string? OperationId { get; set; }
    public bool ShouldTryOfflineMode { get; set; }
}
