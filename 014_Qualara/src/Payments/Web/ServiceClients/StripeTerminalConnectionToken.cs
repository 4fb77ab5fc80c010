/*
 * Stripe terminal connection token that exposes only its Secret string.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class StripeTerminalConnectionToken
{
    public string Secret { get; set; } = default!;
}
