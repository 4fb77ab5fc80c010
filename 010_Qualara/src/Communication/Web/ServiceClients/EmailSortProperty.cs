namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Defines possible sort columns for email.
/// </summary>
public enum EmailSortProperty
{
    /// <summary>
    /// Sort by sender name.
    /// </summary>
    SenderName = 1,

    /// <summary>
    /// Sort by subject.
    /// </summary>
    Subject,

    /// <summary>
    /// Sort by created at (date).
    /// </summary>
    CreatedAt,

    /// <summary>
    /// Sort by status.
    /// </summary>
    Status
}
