/*
 * Request that names the purchase invoice whose pending approval request is wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPendingPurchaseInvoiceApprovalRequestRequest : IRequest
{
    public required int PurchaseInvoiceId { get; set; }
}
