namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Provides centralized definitions of communication-related permission names used throughout the application.
/// These values are used for authorization checks and permission assignments.
/// </summary>
public static class CommunicationPermissions
{
    /// <summary>
    /// Permission name for approving incoming email messages.
    /// </summary>
    public const string ApproveIncomingEmailMessages = "communication.incoming_email_messages.approve";
}
