/*
 * One permission, named by its system name, attached to a task type assignee settings entity. Both
 * the navigation property and the id property refer to that parent entity.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskTypeAssigneePermissionEntity)}} {{nameof(Id)}}={{{nameof(Id)}}}""")]
public class TaskTypeAssigneePermissionEntity
{
    public int Id { get; set; }
    public string PermissionTypeSystemName { get; set; } = null!;
    public TaskTypeAssigneeSettingsEntity TaskTypeAssigneeSettingsEntity { get; set; } = null!;
    public int TaskTypeAssigneeSettingsEntityId { get; set; }
}
