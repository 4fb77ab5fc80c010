/*
 * Carries only the result code of cancelling an EPay payment.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class CancelEPayPaymentResult
{
    public CancelEPayPaymentResultCode Code { get; set; }
}
