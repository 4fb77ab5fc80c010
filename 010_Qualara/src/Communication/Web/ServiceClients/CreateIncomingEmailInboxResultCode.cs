namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Result code for creating incoming email inboxes.
/// </summary>
public enum CreateIncomingEmailInboxResultCode
{
    /// <summary>
    /// Operation was successful.
    /// </summary>
    Success = 1,
    
    /// <summary>
    /// Inbox for the specified organizational unit already exists.
    /// </summary>
    InboxForOrganizationalUnitAlreadyExists
}
