/*
 * Pairs a creator user id with task ids; the constructor starts the list empty, so entries can be
 * added without a null check.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskIdsByCreatorResult
{
    public TaskIdsByCreatorResult()
    {
        TaskIds = new List<int>();
    }
    
    public int CreatorUserId { get; set; }
    public IList<int> TaskIds { get; set; }
}
