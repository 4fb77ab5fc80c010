/*
 * Names the media root security entity and gives it the fixed entity id -1.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaSecurityEntityTypes
{
    public const string RootSystemName = "Media_Root";

    public const int RootEntityId = -1;
}
