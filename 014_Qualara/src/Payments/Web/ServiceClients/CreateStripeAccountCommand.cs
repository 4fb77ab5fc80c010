using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Creates an account in Stripe that is required in order to perform payments via 
/// <see cref="IStripeTerminalService"/>
/// </summary>
/// <remarks>
/// Handled in <see cref="CreateStripeAccountCommandHandler"/>
/// </remarks>
public class CreateStripeAccountCommand : ICommand
{
    /// <summary>
    /// The name of a site in the test mode or live mode. Not to be confused with <see cref="SecretKey"/>
    /// even though they're linked via "_", e.g. QUALARA (test).
    /// </summary>
    public required string DisplayName { get; set; }

    /// <summary>
    /// The actual secret key generated on Stripe side that is required in order to perform payments
    /// </summary>
    public required string SecretKey { get; set; }

    /// <summary>
    /// If specified, the accompanying client will verify webhook signatures of events in <see cref="StripeHookController"/>.
    /// https://dashboard.stripe.com/test/webhooks
    /// </summary>
    public Optional<string> WebhookSigningSecret { get; set; }
}
