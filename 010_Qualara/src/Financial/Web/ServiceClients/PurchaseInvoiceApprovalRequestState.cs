/*
 * Lists approval request states, numbered 1 to 4: pending, approved, rejected or cancelled.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceApprovalRequestState
{
    Pending = 1,
    Approved = 2,
    Rejected = 3,
    Cancelled = 4,
}
