namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Provides the root security entity type system names belonging to the Communication feature set.
/// These names are used by client applications and shared contracts when resolving entity security rules,
/// permission scopes, navigation item visibility, and access authorization.
/// </summary>
public static class CommunicationSecurityEntityTypeSystemNames
{
    /// <summary>
    /// Root entity type name for Communication navigation security and access control.
    /// </summary>
    public const string Root = "Communication.Root";

    /// <summary>
    /// Pre-defined entity identifier used for the singleton Communication root security context.
    /// </summary>
    public const int RootEntityId = -1;
}
