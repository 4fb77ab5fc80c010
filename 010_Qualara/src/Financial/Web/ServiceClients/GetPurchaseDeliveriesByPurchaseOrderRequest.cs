/*
 * Request for the deliveries of one purchase order, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveriesByPurchaseOrderRequest : IRequest
{
    public required PurchaseDeliveryProperties PropertiesToLoad { get; set; }
    public required int PurchaseOrderId { get; set; }
}
