/*
 * Command that starts a Stripe terminal payment. It needs the account id, a decimal amount, the
 * terminal id and a caller-supplied payment identifier.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class StartStripePaymentCommand : ICommand
{
    public required int AccountId { get; set; }

    public required decimal Amount { get; set; }

    public required string PaymentIdentifier { get; set; }

    public required string TerminalId { get; set; }
}
