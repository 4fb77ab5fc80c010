/*
 * Outcomes of a Vipps refund registration; numbering starts at 1, so 0 matches none.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum RegisterVippsEPaynmentRefundResultResultCode
{
    Success = 1,
    InvalidPaymentState = 2,
    VippsError = 3,
}
