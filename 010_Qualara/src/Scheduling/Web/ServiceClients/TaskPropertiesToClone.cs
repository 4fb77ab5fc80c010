namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Describes which of the task properties should be cloned.
/// </summary>
[Flags]
public enum TaskPropertiesToClone
{
    /// <summary>
    /// No properties are cloned.
    /// </summary>
    None = 0,
    
    /// <summary>
    /// The schedule properties are cloned.
    /// </summary>
    Schedule = 1,

    /// <summary>
    /// All recurrence properties are cloned.
    /// </summary>
    RecurrenceSettings = 2,

    /// <summary>
    /// All performed recurrence exceptions are cloned.
    /// </summary>
    Exceptions = 4,

    /// <summary>
    /// The task state is cloned.
    /// </summary>
    TaskState = 8,

    /// <summary>
    /// The task title is cloned.
    /// </summary>
    Title = 16,

    /// <summary>
    /// The task description is cloned.
    /// </summary>
    Description = 32,

    /// <summary>
    /// The task color is cloned.
    /// </summary>
    Color = 64,

    /// <summary>
    /// The task icon is cloned.
    /// </summary>
    IconMediaItemId = 128
}
