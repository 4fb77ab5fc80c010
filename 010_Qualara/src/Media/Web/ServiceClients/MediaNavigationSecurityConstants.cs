/*
 * Security identifiers for media navigation: one permission string, the entity id 1, and one
 * string used for both entity type and permission category.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaNavigationSecurityConstants
{
    public const string AccessEntityNotesPermission = "navigation.access.entity.notes";
    public const int EntityId = 1;
    public const string EntityTypeSystemName = "media.navigation";
    public const string PermissionTypeCategorySystemName = "media.navigation";
}
