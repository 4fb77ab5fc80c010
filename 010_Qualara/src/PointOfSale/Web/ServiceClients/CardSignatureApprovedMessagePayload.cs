/*
 * Push payload marking a card signature as approved for the given operation id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CardSignatureApprovedMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public string? OperationId { get; set; }
}
