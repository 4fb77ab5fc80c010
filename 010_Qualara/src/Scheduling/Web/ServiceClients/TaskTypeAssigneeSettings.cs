/*
 * Assignee type settings of a task type, with permissions as plain strings; the constructor starts
 * the permission list empty.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskTypeAssigneeSettings
{
    public TaskTypeAssigneeSettings()
    {
        Permissions = new List<string>();
    }
    
    public CalendarTaskAssigneeType AssigneeType { get; set; } = null!;
    public int Id { get; set; }
    public IList<string> Permissions { get; set; }
}
