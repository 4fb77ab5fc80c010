/*
 * A single item source kind, with SalesOrderItem as 1.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleItemConvertSourceKind
	{
		SalesOrderItem = 1
	}
}
