namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Possible states of a bulk send emails operation.
/// </summary>
public enum BulkSendEmailsOperationState
{
    /// <summary>
    /// Operation is currently active and sending emails.
    /// </summary>
    InProgress = 1,

    /// <summary>
    /// Operation completed successfully.
    /// </summary>
    Completed,
    /// <summary>
    /// Abort has been requested.
    /// </summary>
    AbortRequested,

    /// <summary>
    /// Operation was aborted.
    /// </summary>
    Aborted
}
