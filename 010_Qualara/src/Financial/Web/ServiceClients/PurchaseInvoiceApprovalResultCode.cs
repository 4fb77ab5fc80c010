/*
 * Gives result codes for purchase invoice approval, with refusals tied to settings, state, pending
 * or approved requests, and cancellation.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceApprovalResultCode
{
    Success = 1,
    NotEnabledBySettings = 2,
    IncorrectInvoiceState = 3,
    AlreadyPending = 4,
    IncorrectRequestState = 5,
    AlreadyApproved = 6,
    NotAllowedToCancel = 7,
}
