/*
 * Request asking whether a purchase delivery item appears on any invoice.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class IsDeliveryItemUsedInAnyInvoice : IRequest
{
    public required int PurchaseDeliveryItemId { get; set; }
}
