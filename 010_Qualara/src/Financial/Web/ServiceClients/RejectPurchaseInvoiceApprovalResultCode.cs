/*
 * Gives the outcomes of rejecting an approval, including NotApprover = 4.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RejectPurchaseInvoiceApprovalResultCode
{
    Success = 1,
    NotEnabledBySettings = 2,
    IncorrectRequestState = 3,
    NotApprover = 4,
}
