/*
 * Request for purchase deliveries by a list of ids, with the required properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveriesByIdsRequest : IRequest
{
    public required IList<int> Ids { get; set; }
    public required PurchaseDeliveryProperties PropertiesToLoad { get; set; }
}
