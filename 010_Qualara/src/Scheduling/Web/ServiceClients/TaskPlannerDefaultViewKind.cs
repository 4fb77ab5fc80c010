namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the view type for the task planner.
/// </summary>
public enum TaskPlannerDefaultViewKind
{
    /// <summary>
    /// Represents the day view type in the task planner.
    /// </summary>
    DayView = 1,

    /// <summary>
    /// Represents the week view kind in the task planner.
    /// </summary>
    WeekView = 2
}
