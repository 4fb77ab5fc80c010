namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the kind of task priority.
/// </summary>
public enum TaskPriorityKind
{
    /// <summary>
    /// High priority.
    /// </summary>
    High = 1,

    /// <summary>
    /// Medium priority.
    /// </summary>
    Medium = 2,

    /// <summary>
    /// Low priority.
    /// </summary>
    Low = 3
}
