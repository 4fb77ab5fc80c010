/*
 * Command naming, by id, the purchase invoice approval request to cancel.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class CancelPurchaseInvoiceApprovalCommand : ICommand
{
    public required int ApprovalRequestId { get; set; }
}
