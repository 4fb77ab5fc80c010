namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Scheduling help tags.
/// </summary>
public static class SchedulingHelpTags
{
    /// <summary>
    /// Task state list scheduling screen.
    /// </summary>
    public const string ScreenSchedulingTaskStateList = "ScreenSchedulingTaskStateList";

    /// <summary>
    /// Task state edit scheduling screen.
    /// </summary>
    public const string ScreenSchedulingTaskStateEdit = "ScreenSchedulingTaskStateEdit";

    /// <summary>
    /// Task type list scheduling screen.
    /// </summary>
    public const string ScreenSchedulingTaskTypeList = "ScreenSchedulingTaskTypeList";

    /// <summary>
    /// Task type edit scheduling screen.
    /// </summary>
    public const string ScreenSchedulingTaskTypeEdit = "ScreenSchedulingTaskTypeEdit";

    /// <summary>
    /// Setting category scheduling root.
    /// </summary>
    public const string SettingCategorySchedulingRoot = "SettingCategorySchedulingRoot";
    
    /// <summary>
    /// Setting category scheduling task planner.
    /// </summary>
    public const string SettingCategorySchedulingTaskPlanner = "SettingCategorySchedulingTaskPlanner";
}
