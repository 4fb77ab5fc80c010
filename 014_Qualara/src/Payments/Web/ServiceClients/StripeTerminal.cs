/*
 * Stripe terminal, described by its string Id, its Label and its location's display name.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class StripeTerminal
{
    public string Id { get; set; } = default!;

    public string Label { get; set; } = default!;

    public string LocationDisplayName { get; set; } = default!;
}
