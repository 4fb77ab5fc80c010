namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Setting level kinds numbered 1 to 4; zero matches no member.
/// </summary>
public enum SettingLevelKind
{
    Default = 1,
    Ou = 2,
    Custom = 3,
    User = 4,
}
