namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Task state system names.
/// </summary>
public static class TaskStateSystemNames
{
    /// <summary>
    /// Cannot do task state.
    /// </summary>
    public const string CannotDo = "CannotDo";

    /// <summary>
    /// Completed task state.
    /// </summary>
    public const string Completed = "Completed";

    /// <summary>
    /// In progress task state.
    /// </summary>
    public const string InProgress = "InProgress";

    /// <summary>
    /// Pending task state.
    /// </summary>
    public const string Pending = "Pending";

    /// <summary>
    /// To do task state.
    /// </summary>
    public const string ToDo = "ToDo";
}
