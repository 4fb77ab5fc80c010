namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Describes the group sort property.
/// </summary>
public enum GroupSortProperty
{
    /// <summary>
    /// Sort group result by Name.
    /// </summary>
    Name = 1,

    /// <summary>
    /// Sort group result by DisplayName.
    /// </summary>
    DisplayName = 2
}
