namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Represents the different kinds of group usage.
/// </summary>
public enum GroupUsageKind
{
    /// <summary>
    /// System group kind.
    /// </summary>
    IsSystem = 1,

    /// <summary>
    /// Group with members kind.
    /// </summary>
    HasMembers = 2
}
