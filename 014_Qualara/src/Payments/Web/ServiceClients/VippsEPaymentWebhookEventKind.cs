/*
 * Event kinds in Vipps e-payment webhooks; numbering starts at 1, so 0 matches none.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum VippsEPaymentWebhookEventKind
{
    Created = 1,
    Authorized = 2,
    Captured = 3,
    Cancelled = 4,
    Refunded = 5,
    Aborted = 6,
    Expired = 7,
    Terminated = 8,
}
