/*
 * Numbers four login option kinds as 1, 3, 4 and 5, so 0 and 2 have no name.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public enum LoginOptionKind
    {
        QUALARA = 1,
        Seldatix = 3,
        QualaraToken = 4,
        PredefinedUser = 5
    }
}
