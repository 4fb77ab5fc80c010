/*
 * Vipps refund outcomes numbered 1 to 6, from Success to VippsError.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum RegisterSaleVippsEPaymentRefundResultCode
	{
		Success = 1,
		IncorrectSaleState,
		IncorrectPaymentToRefundState,
		IncorrectVippsEPaymentState,
		InsufficientAmount,
		VippsError
	}
}
