/*
 * Result of a Billwerk invoice sync retry, reported only through its Code enum value.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class RetryBillwerkInvoiceSyncResult
{
    public RetryBillwerkInvoiceSyncResultCode Code { get; set; }
}
