/*
 * Outcome of one Stripe payment: a required kind, its identifier and a nullable status message.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class StripePaymentInfo
{
    public required StripePaymentProcessedKind Kind { get; set; }

    public required string PaymentIdentifier { get; set; }

    public string? StatusMessage { get; set; }
}
