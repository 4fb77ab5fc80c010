/*
 * Vipps API credential set: client id, client secret and subscription key strings.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class VippsApiKeys
{
    public string ClientId { get; set; } = default!;

    public string ClientSecret { get; set; } = default!;

    public string SubscriptionKey { get; set; } = default!;
}
