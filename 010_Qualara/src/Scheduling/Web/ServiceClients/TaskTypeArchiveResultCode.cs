namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the result codes for archiving a task type.
/// </summary>
public enum TaskTypeArchiveResultCode
{
    /// <summary>
    /// Indicates that the task type does not exist.
    /// </summary>
    NotExists = 1,

    /// <summary>
    /// Indicates that the task type is in use.
    /// </summary>
    InUse = 2,

    /// <summary>
    /// Indicates that the task type is already archived.
    /// </summary>
    AlreadyArchived = 3,

    /// <summary>
    /// Indicates that the operation was successful.
    /// </summary>
    Success = 4,
}
