/*
 * Result of discarding an invoice, carrying only its outcome code.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscardInvoiceResult
{
    public DiscardInvoiceResultCode Code { get; set; }
}
