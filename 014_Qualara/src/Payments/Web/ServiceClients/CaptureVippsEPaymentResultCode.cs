/*
 * Capture outcomes; AlreadyCaptured is kept apart from InvalidPaymentState, and numbering starts
 * at 1.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum CaptureVippsEPaymentResultCode
{
    Success = 1,
    InvalidPaymentState = 2,
    AlreadyCaptured = 3,
    VippsError = 4,
}
