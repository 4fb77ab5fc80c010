/*
 * Request for one purchase delivery by Id, naming which properties to load.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveryRequest : IRequest
{
    public required int Id { get; set; }
    public required PurchaseDeliveryProperties PropertiesToLoad { get; set; }
}
