/*
 * Root category name, "PosRoot".
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosRootCategory
	{
		public const string Name = "PosRoot";
	}
}
