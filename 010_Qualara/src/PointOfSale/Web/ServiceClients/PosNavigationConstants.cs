/*
 * Navigation entity constants. The type name "pos.navigation" is the same text as
 * PosPermissionCategories.PermissionTypeCategoryPosNavigation.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosNavigationConstants
	{
		public const int EntityId = 1;
		public const string EntityTypeSystemName = "pos.navigation";
	}
}
