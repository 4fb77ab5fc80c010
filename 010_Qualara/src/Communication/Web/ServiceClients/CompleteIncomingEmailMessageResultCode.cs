namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Result code for completing an <code>IncomingEmailMessage</code>.
/// </summary>
public enum CompleteIncomingEmailMessageResultCode
{
    /// <summary>
    /// Operation was successful.
    /// </summary>
    Success = 1,
    
    /// <summary>
    /// Incoming email message is not in a valid state for completion.
    /// </summary>
    IncorrectMessageState
}
