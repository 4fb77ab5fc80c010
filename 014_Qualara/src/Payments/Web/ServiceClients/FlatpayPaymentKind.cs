/*
 * A Flatpay payment is a Sale (1) or a Refund (2); the default value 0 is unnamed.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum FlatpayPaymentKind
{
    Sale = 1,
    Refund = 2,
}
