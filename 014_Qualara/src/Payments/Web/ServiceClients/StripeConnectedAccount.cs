/*
 * Stripe connected account, described by a string Id and a Name.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class StripeConnectedAccount
{
    public string Id { get; set; } = default!;

    public string Name { get; set; } = default!;
}
