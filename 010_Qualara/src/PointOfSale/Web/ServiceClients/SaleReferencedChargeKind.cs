/*
 * A single charge kind, with Invoice as 1.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleReferencedChargeKind
	{
		Invoice = 1
	}
}
