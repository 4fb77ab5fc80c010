/*
 * Counts invoices by booking outcome: failed, pending and processed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoicesBookingState
{
    public int FailedCount { get; set; }
    public int PendingCount { get; set; }
    public int ProcessedCount { get; set; }
}
