/*
 * How a Stripe payment ended; numbering starts at 1, so 0 matches none.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum StripePaymentProcessedKind
{
    Succeeded = 1,
    Failed = 2,
    Cancelled = 3,
}
