namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Enum representing timer modes for visualizing tasks in the day view.
/// </summary>
public enum TaskPlannerDefaultDayViewMode
{
    /// <summary>
    /// Represents the task planner mode for no visualization.
    /// </summary>
    None = 1,

    /// <summary>
    /// Represents a task planner mode for a 15-minute timer.
    /// </summary>
    Min15 = 2,

    /// <summary>
    /// Represents a task planner mode for a 30-minute timer.
    /// </summary>
    Min30 = 3,

    /// <summary>
    /// Represents a task planner mode for a 60-minute timer.
    /// </summary>
    Min60 = 4,

    /// <summary>
    /// Represents a task planner mode for a 120-minute timer.
    /// </summary>
    Min120 = 5
}
