/*
 * Request that names the purchase delivery whose preprocess state is wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveryPreprocessStateRequest : IRequest
{
    public required int PurchaseDeliveryId { get; set; }
}
