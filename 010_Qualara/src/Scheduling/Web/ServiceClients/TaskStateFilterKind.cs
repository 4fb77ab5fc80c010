namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Task state filter kind.
/// </summary>
public enum TaskStateFilterKind
{
    /// <summary>
    /// Tasks without state.
    /// </summary>
    NoState = 1,

    /// <summary>
    /// To do tasks.
    /// </summary>
    ToDo = 2,

    /// <summary>
    /// In progress tasks.
    /// </summary>
    InProgress = 3,

    /// <summary>
    /// Done tasks.
    /// </summary>
    Done = 4
}
