/*
 * Ordered quantity for one product id, kept as a decimal so fractional counts fit.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class ProductUpcomingDeliveryInfo
	{
		public decimal OrderedCount { get; set; }

		public int ProductId { get; set; }
	}

}
