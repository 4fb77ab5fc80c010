namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Danish titles of the task states.
/// </summary>
public static class TaskStateDanishNames
{
    /// <summary>
    /// Cannot do task state title.
    /// </summary>
    public const string CannotDo = "Kan ikke udføres";

    /// <summary>
    /// Completed task state title.
    /// </summary>
    public const string Completed = "Udført";

    /// <summary>
    /// Pending task state title.
    /// </summary>
    public const string Pending = "Ikke tildelt";

    /// <summary>
    /// To do task state title.
    /// </summary>
    public const string ToDo = "Ikke udført";
}
