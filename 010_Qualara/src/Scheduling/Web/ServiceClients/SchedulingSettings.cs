namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Scheduling settings.
/// </summary>
public static class SchedulingSettings
{
    /// <summary>
    /// Enable time tracking setting static name.
    /// </summary>
    public const string EnableTimeTracking = "SaperaMobile.EnableTimeTracking";

    /// <summary>
    /// Task planner default view setting authoritative identifier.
    /// </summary>
    public const string TaskPlannerDefaultViewSetting = "TaskPlannerDefaultView";

    /// <summary>
    /// Task planner show unassigned tasks by default setting authoritative identifier.
    /// </summary>
    public const string TaskPlannerShowUnassignedTasksByDefaultSetting = "TaskPlannerShowUnassignedTasksByDefault";

    /// <summary>
    /// Task planner show not scheduled tasks by default setting authoritative identifier.
    /// </summary>
    public const string TaskPlannerShowNotScheduledTasksByDefaultSetting = "TaskPlannerShowNotScheduledTasksByDefault";

    /// <summary>
    /// Task planner category system name.
    /// </summary>
    public const string TaskPlannerCategorySystemName = "CategoryTaskPlanner";

    #region Setting type system names

    /// <summary>
    /// Task planner default day view mode setting authoritative identifier.
    /// </summary>
    public const string TaskPlannerDefaultDayViewModeSetting = "TaskPlannerDefaultDayViewMode";

    /// <summary>
    /// Show weekend system name for settings.
    /// </summary>
    public const string ShowWeekendSettingSystemName = "SettingTypeShowWeekend";

    /// <summary>
    /// Task planner day view column width setting authoritative identifier.
    /// </summary>
    public const string TaskPlannerDayViewColumnWidthSetting = "TaskPlannerDayViewColumnWidth";

    /// <summary>
    /// Task planner show current user on top setting authoritative identifier.
    /// </summary>
    public const string TaskPlannerShowCurrentUserOnTopSetting = "TaskPlannerShowCurrentUserOnTop";

    #endregion
}
