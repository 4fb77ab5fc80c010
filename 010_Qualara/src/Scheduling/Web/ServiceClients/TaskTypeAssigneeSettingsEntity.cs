/*
 * Entity form of the assignee settings: the assignee type entity plus a list of permission
 * entities, each of which holds a reference to its settings entity. The constructor starts that
 * list empty.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskTypeAssigneeSettingsEntity)}} {{nameof(Id)}}={{{nameof(Id)}}}""")]
public class TaskTypeAssigneeSettingsEntity
{
    public TaskTypeAssigneeSettingsEntity()
    {
        Permissions = new List<TaskTypeAssigneePermissionEntity>();
    }
    
    public CalendarTaskAssigneeTypeEntity AssigneeType { get; set; } = null!;
    public int Id { get; set; }
    public IList<TaskTypeAssigneePermissionEntity> Permissions { get; set; }
}
