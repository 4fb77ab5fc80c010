/*
 * Fixed ids and a container type name. Both ids are 1, but they are separate constants.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosSecuityConstaints
	{
		public const int DefaultOrganizationUnitId = 1;
		public const int GlobalPermissionContainerId = 1;
		public const string GlobalPermissionContainerTypeSystemName = "point.of.sale.global.permissions.container";
	}
}
