/*
 * Delivery states. None is 0, so a default value reads as None.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleDeliveryState
	{
		None = 0,
		NotStarted = 1,
		InDelivery,
		Delivered
	}
}
