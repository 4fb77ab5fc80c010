namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Task priority system names.
/// </summary>
public static class TaskPrioritySystemNames
{
    /// <summary>
    /// Normal priority.
    /// </summary>
    public const string Normal = "Normal";

    /// <summary>
    /// Urgent priority.
    /// </summary>
    public const string Urgent = "Urgent";
}
