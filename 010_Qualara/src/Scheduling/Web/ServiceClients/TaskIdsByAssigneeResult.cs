/*
 * Pairs an assignee user id with task ids; the constructor starts the list empty, so entries can
 * be added without a null check.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskIdsByAssigneeResult
{
    public TaskIdsByAssigneeResult()
    {
        TaskIds = new List<int>();
    }
    
    public int AssigneeUserId { get; set; }
    public IList<int> TaskIds { get; set; }
}
