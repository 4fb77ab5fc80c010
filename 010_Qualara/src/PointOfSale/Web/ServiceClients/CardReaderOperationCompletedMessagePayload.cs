/*
 * Push payload reporting a completed card reader operation with its AutomaticPaymentResult. It has
 * the same members as AutomaticPaymentCompletedMessagePayload, plus the push interfaces.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardReaderOperationCompletedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? OperationId { get; set; }
    public AutomaticPaymentResult Result { get; set; }
}
