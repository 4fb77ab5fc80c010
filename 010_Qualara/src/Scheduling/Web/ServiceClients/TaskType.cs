/*
 * Task type data for callers: names, a default Brush color, an expected duration, flags for which
 * values are required or allowed, and the priorities, states, assignee settings and UI fields that
 * belong to the type. The constructor creates all four lists empty, so they can be filled without
 * null checks.
 */
using Qualara.Core.Contract.Api.Color;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskType
{
    public TaskType()
    {
        AssigneeSettings = new List<TaskTypeAssigneeSettings>();
        TaskPriorities = new List<TaskPriority>();
        TaskStates = new List<TaskState>();
        UiFields = new List<TaskUiField>();
    }
    
    public IList<TaskTypeAssigneeSettings> AssigneeSettings { get; set; }
    public Brush DefaultColor { get; set; } = null!;
    public string DisplayName { get; set; } = null!;
    /// <summary>
    /// Null when no expected duration is given; the value counts minutes.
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
    public IList<TaskPriority> TaskPriorities { get; set; }
    public IList<TaskState> TaskStates { get; set; }
    public IList<TaskUiField> UiFields { get; set; }
}
