namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Contains the scheduling preinstalled permission settings.
/// </summary>
public static class SchedulingPermissions
{
    /// <summary>
    /// The entity the permission is associated with.
    /// </summary>
    public const int EntityId = 1;

    /// <summary>
    /// The entity type system name the permission is associated with.
    /// </summary>
    public const string EntityTypeSystemName = "Scheduling";

    /// <summary>
    /// The permission for managing work logs on others on the task.
    /// </summary>
    public const string ManageOthersWorkLogsFromTask = "scheduling.view.others.work.logs";
}
