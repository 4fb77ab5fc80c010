/*
 * Permission category prefixes. Values in PosPermissionTypes such as
 * "pos.screen.perform.settlement" begin with one of them, and "pos.navigation" also appears in
 * PosNavigationConstants.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosPermissionCategories
	{
		public const string PermissionTypeCategoryPosAgent = "pos.agent";
		public const string PermissionTypeCategoryPosNavigation = "pos.navigation";
		public const string PermissionTypeCategoryPosScreen = "pos.screen";
		public const string PermissionTypeCategoryUiDashboard = "pos.ui.dashboard";
	}
}
