/*
 * Push group name. The value "Agent" is a literal that equals the member name.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosPushGroupNames
	{
		public const string Agent = "Agent";
	}
}
