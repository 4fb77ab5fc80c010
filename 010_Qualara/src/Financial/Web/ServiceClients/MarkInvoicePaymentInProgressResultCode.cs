/*
 * Gives success or one of two state-based refusals when invoice payment is marked in progress.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MarkInvoicePaymentInProgressResultCode
{
    Success = 1,
    InvoiceInIncorrectState = 2,
    InvoicePaymentAlreadyInProgress = 3,
}
