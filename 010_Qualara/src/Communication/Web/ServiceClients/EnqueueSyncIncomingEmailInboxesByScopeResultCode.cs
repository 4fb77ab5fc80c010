namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Result code for enqueueing bulk incoming email inbox synchronization by scope.
/// </summary>
public enum EnqueueSyncIncomingEmailInboxesByScopeResultCode
{
    /// <summary>
    /// Operation was successful.
    /// </summary>
    Success = 1,
    
    /// <summary>
    /// No inboxes exist for the specified scope.
    /// </summary>
    NoInboxes
}
