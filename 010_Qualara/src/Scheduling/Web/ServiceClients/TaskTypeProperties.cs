namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Which of the task type properties were requested to be loaded.
/// </summary>
[Flags]
public enum TaskTypeProperties
{
    /// <summary>
    /// Basic loads task type Id, SystemName, Title, NumberingField Id and Color.
    /// </summary>
    Basic = 1,

    /// <summary>
    /// Task states loads task states collection to which needs to change current state for a task of this type.
    /// The loaded collections contains task state Id, SystemName, Title, TaskStateKind and IsFinal.
    /// </summary>
    TaskStates = 2,

    /// <summary>
    /// Task priorities loads task priorities collection that can be selected for a task of this type.
    /// The loaded collections contains task state Id, SystemName, Title and Color.
    /// </summary>
    TaskPriorities = 4,

    /// <summary>
    /// For changing the type of task, all required properties are loaded.
    /// The collections contains more details that are needed when changing the type.
    /// </summary>
    ForChangingTypeOfTask = TaskStates | TaskPriorities,

    /// <summary>
    /// Assignee settings loads task type assignee settings.
    /// </summary>
    AssigneeSettings = 16,

    /// <summary>
    /// Ui field settings.
    /// </summary>
    UiFields = 32,

    /// <summary>
    /// Default contains the core properties together with task states and task priorities.
    /// </summary>
    Default = Basic | TaskStates | TaskPriorities | AssigneeSettings | UiFields
}
