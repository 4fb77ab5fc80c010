/*
 * Filters task types by an option together with a list of task type ids; the list starts empty.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskTypesFilter
{
    public TaskTypesFilter()
    {
        TaskTypeIds = new List<int>();
    }
    
    public TaskTypesFilterOption Option { get; set; }
    public IList<int> TaskTypeIds { get; set; }
}
