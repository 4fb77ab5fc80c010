/*
 * Carries only the capture result code, typed as CaptureEPayPaymentResultCode.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class CapturePaymentResult
{
    public CaptureEPayPaymentResultCode Code { get; set; }
}
