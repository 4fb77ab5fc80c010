/*
 * Vipps e-payment states numbered 1 to 5, with Created first.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PosVippsEPaymentState
	{
		Created = 1,
		Aborted,
		Expired,
		Authorized,
		Terminated
	}
}
