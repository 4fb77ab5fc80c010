/*
 * Push payload confirming that an automatic payment was aborted, identified only by a nullable
 * operation id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class AutomaticPaymentAbortConfirmedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? OperationId { get; set; }
}
