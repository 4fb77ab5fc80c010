/*
 * Refund states: Unknown is 0, then Draft, Discarded and Completed are 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum SaleRefundState
	{
		Unknown = 0,
		Draft = 1,
		Discarded = 2,
		Completed = 3
	}
}
