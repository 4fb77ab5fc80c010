/*
 * Security identifiers for media navigation: the entity type and the permission category share one
 * system name, the entity id is fixed at 1, and one permission name is added.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaNavigationSecurityConstants
{
    public const string EntityTypeSystemName = "media.navigation";

    public const int EntityId = 1;

    public const string PermissionTypeCategorySystemName = "media.navigation";

    public const string AccessEntityNotesPermission = "navigation.access.entity.notes";
}
