/*
 * Payment states numbered 1 to 6, from InProgress through Discarded; 0 matches none.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PaymentState
	{
		InProgress = 1,
		Completed,
		Failed,
		Aborted,
		Cancelled,
		Discarded
	}
}
