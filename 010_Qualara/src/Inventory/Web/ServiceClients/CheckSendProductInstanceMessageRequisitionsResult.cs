/*
 * Result with failed, pending and processed counts, each defaulting to zero.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckSendProductInstanceMessageRequisitionsResult
{
    public int FailedCount { get; set; }
    public int PendingCount { get; set; }
    public int ProcessedCount { get; set; }
}
