/*
 * Request that names the purchase delivery item whose instance drafts are wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveryItemInstanceDraftsRequest : IRequest
{
    public required int PurchaseDeliveryItemId { get; set; }
}
