/*
 * Result of deleting emptied Billwerk plans: a result code, the deleted count and the plan handles
 * reported as not existing.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteEmptiedBillwerkPlansResult
{
    public int DeletedCount { get; set; }

    public IReadOnlyList<string> NotExistingPlanHandles { get; set; }

    public DeleteEmptiedBillwerkPlansResultCode ResultCode { get; set; }
}
