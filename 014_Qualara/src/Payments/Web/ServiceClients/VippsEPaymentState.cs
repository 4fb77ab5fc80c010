/*
 * States of a Vipps e-payment; numbering starts at 1, so 0 matches none.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum VippsEPaymentState
{
    Created = 1,
    Authorized = 2,
    Captured = 3,
    Cancelled = 4,
    Refunded = 5,
    Failed = 6,
}
