/*
 * Reservation status of one product instance across sales orders.
 */
namespace Qualara.Financial.Web.ServiceClients
{

	public class ProductInstanceSalesOrderReservationStatus
	{

		public bool IsReservedInOtherOrders { get; set; }

		public int ProductInstanceId { get; set; }

		/// <summary>
		/// Initialized to an empty list, so a new instance never starts with a null collection.
		/// </summary>
		public IList<string> ReservedInSalesOrderIdentifiers { get; set; } = new List<string>();
	}

}
