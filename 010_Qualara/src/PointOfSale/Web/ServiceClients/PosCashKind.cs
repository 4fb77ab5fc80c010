/*
 * Cash denomination kinds: Coin is 1 and Banknote is 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PosCashKind
	{
		Coin = 1,
		Banknote = 2
	}
}
