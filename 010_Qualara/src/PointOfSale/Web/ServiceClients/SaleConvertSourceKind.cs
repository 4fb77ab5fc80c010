/*
 * A single source kind, with SalesOrder as 1.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleConvertSourceKind
	{
		SalesOrder = 1
	}
}
