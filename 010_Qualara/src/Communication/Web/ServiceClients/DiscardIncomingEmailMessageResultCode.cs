namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Result code for discarding an incoming email message.
/// </summary>
public enum DiscardIncomingEmailMessageResultCode
{
    /// <summary>
    /// Operation was successful.
    /// </summary>
    Success = 1,
    
    /// <summary>
    /// Incoming email message is not in a valid state for discarding.
    /// </summary>
    IncorrectMessageState
}
