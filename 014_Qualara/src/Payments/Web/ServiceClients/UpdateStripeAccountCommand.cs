/*
 * Update of a Stripe account picked by its required id. DisplayName, SecretKey and
 * WebhookSigningSecret are each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class UpdateStripeAccountCommand : ICommand
{
    public Optional<string> DisplayName { get; set; }

    public Optional<string> SecretKey { get; set; }

    public required int StripeAccountId { get; set; }

    public Optional<string> WebhookSigningSecret { get; set; }
}
