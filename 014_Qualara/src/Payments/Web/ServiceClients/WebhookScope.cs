namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The callbacks a FLATPAY webhook receives.
/// </summary>
public enum WebhookScope
{
    Payment = 1,
    Refund = 2,
}
