/*
 * Request that identifies one approval request by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceApprovalRequestModelRequest : IRequest
{
    public required int ApprovalRequestId { get; set; }
}
