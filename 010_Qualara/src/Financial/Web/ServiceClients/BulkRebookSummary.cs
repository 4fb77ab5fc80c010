/*
 * Counts of failed, pending and processed rebook items.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BulkRebookSummary
{
    public int FailedCount { get; set; }

    public int PendingCount { get; set; }

    public int ProcessedCount { get; set; }
}
