/*
 * Toolbar kinds: Icons is 1 and Footer is 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleScreenToolbarKind
	{
		Icons = 1,
		Footer
	}
}
