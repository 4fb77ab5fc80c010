/*
 * Request for deliveries by purchase order item ids, naming which delivery properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveriesByPurchaseOrderItemIdsRequest : IRequest
{
    public required PurchaseDeliveryProperties PropertiesToLoad { get; set; }
    public required IList<int> PurchaseOrderItemIds { get; set; }
}
