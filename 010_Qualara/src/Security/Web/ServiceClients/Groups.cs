namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Built-in user groups.
/// </summary>
public static class Groups
{
    /// <summary>
    /// Everyone nameGroup. Membership contains all Sapera users.
    /// </summary>
    public const string EveryoneName = "Everyone";

    /// <summary>
    /// Administrators nameGroup. Membership contains all administrators of Sapera.
    /// </summary>
    public const string AdministratorsName = "Administrators";

    /// <summary>
    /// Users group system name.
    /// </summary>
    public const string UsersName = "Users";

    /// <summary>
    /// Users group identifier.
    /// </summary>
    public const int UsersId = -2;
}
