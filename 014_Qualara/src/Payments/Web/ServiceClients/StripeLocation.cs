/*
 * Stripe location, described by a string Id and a DisplayName.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class StripeLocation
{
    public string DisplayName { get; set; } = default!;

    public string Id { get; set; } = default!;
}
