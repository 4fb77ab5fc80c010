/*
 * Entity form of a task type that mirrors TaskType, but keeps the default color as an int and uses
 * entity types in its child lists: assignee settings, priorities, states and UI fields. The
 * constructor creates all four lists empty.
 */
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskTypeEntity)}} {{nameof(Id)}}={{{nameof(Id)}}} {{nameof(SystemName)}}={{{nameof(SystemName)}}}""")]
public class TaskTypeEntity
{
    public TaskTypeEntity()
    {
        AssigneeSettings = new List<TaskTypeAssigneeSettingsEntity>();
        TaskPriorities = new List<TaskPriorityEntity>();
        TaskStates = new List<TaskStateEntity>();
        UiFields = new List<TaskUiFieldEntity>();
    }
    
    public IList<TaskTypeAssigneeSettingsEntity> AssigneeSettings { get; set; }
    /// <summary>
    /// Stored as an int, whereas TaskType.DefaultColor is a Brush, so any mapping between the two
    /// has to convert the value.
    /// </summary>
    public int DefaultColor { get; set; }
    public string DisplayName { get; set; } = null!;
    /// <summary>
    /// Null means no expected duration is set.
    /// </summary>
    public int? ExpectedDurationMinutes { get; set; }
    public int Id { get; set; }
    public bool IsArchived { get; set; }
    public bool IsDatesRequired { get; set; }
    public bool IsManualTaskStatesEditingAllowed { get; set; }
    public bool IsRecurrenceSettingsAllowed { get; set; }
    public bool IsTaskPriorityRequired { get; set; }
    public bool IsTaskStateRequired { get; set; }
    public string SystemName { get; set; } = null!;
    public IList<TaskPriorityEntity> TaskPriorities { get; set; }
    public IList<TaskStateEntity> TaskStates { get; set; }
    public IList<TaskUiFieldEntity> UiFields { get; set; }
}
