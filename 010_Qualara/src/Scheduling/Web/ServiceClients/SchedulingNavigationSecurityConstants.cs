namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Scheduling navigation security constants.
/// </summary>
public static class SchedulingNavigationSecurityConstants
{
    /// <summary>
    /// The permission for accessing task states.
    /// </summary>
    public const string AccessTaskStates = "navigation.access.task.states";

    /// <summary>
    /// The permission for accessing task types.
    /// </summary>
    public const string AccessTaskTypes = "navigation.access.task.types";

    /// <summary>
    /// The entity the permission is associated with.
    /// </summary>
    public const int EntityId = 1;

    /// <summary>
    /// The entity type system name the permission is associated with.
    /// </summary>
    public const string EntityTypeSystemName = "scheduling.navigation";

    /// <summary>
    /// The permission type category system name.
    /// </summary>
    public const string PermissionTypeCategorySystemName = "scheduling.navigation";
}
