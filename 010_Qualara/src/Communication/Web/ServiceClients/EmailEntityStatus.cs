namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// State of an outgoing E-Mail.
/// </summary>
public enum EmailEntityStatus
{
    /// <summary>
    /// E-Mail is queued for sending.
    /// </summary>
    Queued = 1,
    
    /// <summary>
    /// E-Mail has been sent successfully.
    /// </summary>
    Sent,
    
    /// <summary>
    /// E-Mail could not been sent.
    /// </summary>
    Failed
}
