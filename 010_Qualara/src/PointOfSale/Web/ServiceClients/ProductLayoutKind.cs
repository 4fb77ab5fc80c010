/*
 * Product layouts numbered 1 to 4, with Tiles first.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum ProductLayoutKind
	{
		Tiles = 1,
		Grid,
		InlineGrid,
		TextOnly
	}
}
