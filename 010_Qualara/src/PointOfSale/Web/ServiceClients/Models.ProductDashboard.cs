/*
 * Result of a Vipps e-payment refund registration: a result code and an error message.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class RegisterSaleVippsEPaymentRefundResult
{
	public string ErrorMessage { get; set; } = null!;

	public RegisterSaleVippsEPaymentRefundResultCode ResultCode { get; set; }
}
