/*
 * Command naming a purchase invoice, the approver's user id and a comment; required only forces
 * the comment to be assigned, so it may still be empty.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RequestPurchaseInvoiceApprovalCommand : ICommand
{
    public required int ApproverUserId { get; set; }
    public required string Comment { get; set; }
    public required int PurchaseInvoiceId { get; set; }
}
