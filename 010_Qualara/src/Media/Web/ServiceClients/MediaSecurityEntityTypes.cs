/*
 * Root security entity for media: a system name plus the id -1.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaSecurityEntityTypes
{
    public const int RootEntityId = -1;
    public const string RootSystemName = "Media_Root";
}
