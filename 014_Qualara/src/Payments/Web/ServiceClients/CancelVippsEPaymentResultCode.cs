/*
 * Outcomes of cancelling a Vipps ePayment: success, an invalid payment state, or a Vipps error.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum CancelVippsEPaymentResultCode
{
    Success = 1,
    InvalidPaymentState = 2,
    VippsError = 3,
}
