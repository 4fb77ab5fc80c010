namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Fixed id and system names of setting level types; DefaultValueId is an int, while the others are
/// strings.
/// </summary>
public static class SettingLevelTypes
{
    public const int DefaultValueId = 1;
    public const string DefaultValueSystemName = "DefaultValues";
    public const string OuSystemName = "OrganizationalUnit";
    public const string UserSettingsSystemName = "UsersSettings";
    public const string UserSystemName = "User";
}
