namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Permission root entity configuration.
/// </summary>
public static class FeaturePermissionRootEntity
{
    /// <summary>
    /// External identifier of root entity.
    /// </summary>
    public const int ExternalId = 1;
}
