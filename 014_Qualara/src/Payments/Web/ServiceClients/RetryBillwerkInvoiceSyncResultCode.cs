/*
 * Outcomes of a Billwerk invoice sync retry; 0 matches no member.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum RetryBillwerkInvoiceSyncResultCode
{
    Success = 1,
    InvoiceNotFound = 2,
}
