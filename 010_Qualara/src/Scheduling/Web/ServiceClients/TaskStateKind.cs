namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Task log state kind.
/// </summary>
public enum TaskStateKind
{
    /// <summary>
    /// Undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// To do task state kind.
    /// </summary>
    ToDo = 1,

    /// <summary>
    /// In progress task state kind.
    /// </summary>
    InProgress = 2,

    /// <summary>
    /// Done task state kind.
    /// </summary>
    Done = 3
}
