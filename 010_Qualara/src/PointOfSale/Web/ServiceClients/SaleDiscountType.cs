/*
 * Discount types: Unknown is 0, Fixed is 1 and Percent is 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleDiscountType
	{
		Unknown = 0,
		Fixed = 1,
		Percent = 2
	}
}
