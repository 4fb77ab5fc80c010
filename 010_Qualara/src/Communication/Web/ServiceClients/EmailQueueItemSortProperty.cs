namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Specifies the properties that can be used to sort a list of email queue items.
/// </summary>
public enum EmailQueueItemSortProperty
{
    /// <summary>
    /// Creation date.
    /// </summary>
    CreatedAt = 1,

    /// <summary>
    /// Modification date.
    /// </summary>
    UpdatedAt,

    /// <summary>
    /// Processing result kind.
    /// </summary>
    ProcessingResultKind,

    /// <summary>
    /// Processing result error.
    /// </summary>
    ProcessingResultError
}
