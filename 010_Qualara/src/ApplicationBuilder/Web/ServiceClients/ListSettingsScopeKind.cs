/*
 * Three list settings scopes numbered 1 to 3; zero matches no member.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public enum ListSettingsScopeKind
{
    User = 1,
    UserGroups = 2,
    Global = 3,
}
