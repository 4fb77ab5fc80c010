/*
 * Two outcomes of creating a Vipps ePayment, success or a Vipps error, numbered from 1.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum CreateVippsEPaymentResultCode
{
    Success = 1,
    VippsError = 2,
}
