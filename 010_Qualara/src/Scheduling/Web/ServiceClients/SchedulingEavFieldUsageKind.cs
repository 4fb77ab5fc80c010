namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the scheduling eav field usage kind.
/// </summary>
public enum SchedulingEavFieldUsageKind
{
    /// <summary>
    /// The task type.
    /// </summary>
    TaskType = 1,
    
    /// <summary>
    /// The calendar task.
    /// </summary>
    CalendarTask = 2
}
