namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Contains centralized security metadata constants used by the Communication
/// navigation security composition.
///
/// These values must match the server-side seeding and enforcement logic to
/// ensure consistent authorization behavior between client navigation and
/// server-side access checks.
///
/// Centralizing these identifiers prevents duplication and ensures that
/// navigation security, server governance, and seeded security entities remain
/// synchronized.
/// </summary>
public static class CommunicationNavigationSecurityConstants
{
    /// <summary>
    /// Permission that governs access to the entire Communication menu.
    ///
    /// Corresponds to <c>CommunicationSecurityPermissions.AccessCommunicationMenu</c>
    /// in the Communication security service.
    /// </summary>
    public const string AccessCommunicationMenuPermission = "navigation.access.communication.menu";

    /// <summary>
    /// Permission that governs access to the Sent Emails navigation shortcut.
    ///
    /// Corresponds to <c>CommunicationSecurityPermissions.AccessSentEmails</c>
    /// in the Communication security service.
    /// </summary>
    public const string AccessSentEmailsPermission = "navigation.access.sent.emails";

    /// <summary>
    /// Permission that governs access to the SMS Log navigation shortcut.
    ///
    /// Corresponds to <c>CommunicationSecurityPermissions.AccessSmsLog</c>
    /// in the Communication security service.
    /// </summary>
    public const string AccessSmsLogPermission = "navigation.access.sms.log";

    /// <summary>
    /// Permission that governs access to the Text Snippets navigation shortcut.
    ///
    /// Corresponds to <c>TextSnippetsSecurityPermissions.AccessTextSnippets</c>
    /// in the Server.TextSnippets security service.
    /// </summary>
    public const string AccessTextSnippetsPermission = "navigation.access.text.snippets";

    /// <summary>
    /// Identifier of the singleton <code>EntityId</code> of permission type category
    /// <code>Communication.Navigation</code>.
    /// </summary>
    public const int EntityId = 1;

    /// <summary>
    /// Security entity type system name used to identify this metadata family in the
    /// Governance contract.
    ///
    /// Centralizing this value ensures that client-side navigation-security
    /// compositions align with the server-side navigation-security category.
    /// </summary>
    public const string EntityTypeSystemName = "communication.navigation";

    /// <summary>
    /// Category name used to group all navigation-related permissions in the Governance contract.
    ///
    /// Centralizing this value ensures that client-side navigation-security
    /// compositions align with the server-side navigation-security category.
    /// </summary>
    public const string PermissionTypeCategorySystemName = "communication.navigation";
}
