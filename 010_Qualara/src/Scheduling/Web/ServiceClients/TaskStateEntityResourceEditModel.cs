/*
 * Bundles a task state entity and its id with the list of its per-culture resources for editing;
 * the constructor starts that list empty.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskStateEntityResourceEditModel
{
    public TaskStateEntityResourceEditModel()
    {
        EntityResources = new List<TaskStateEntityResource>();
    }
    
    public TaskStateEntity Entity { get; set; } = null!;
    public List<TaskStateEntityResource> EntityResources { get; set; }
    public int Id { get; set; }
}
