namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Stores info about the payment that is returned within FLATPAY webhook callbacks
/// </summary>
public class FlatpayPaymentInfo
{
    /// <summary>
    /// Indicates what happened with the payment: success, failure or cancellation
    /// </summary>
    public required FlatpayPaymentProcessedKind Kind { get; set; }

    /// <summary>
    /// Payment identifier that is returned in <see cref="FlatpayWebhookController"/>. All the single-character 
    /// letters will become upper-case, e.g. 0c73bcaef080 -> 0C73BCAEF080.
    /// </summary>
    public required string PaymentIdentifier { get; set; } 

    /// <summary>
    /// A back-office receipt that is not used for now. Since receipts are provided by QUALARA, customer doesn't
    /// deal with FLATPAY receipts.
    /// </summary>
    public required string Receipt { get; set; }

    /// <summary>
    /// Human readable status message with detailed error reason, e.g. wrong amount, 
    /// or "Operation terminated by cardholder"
    /// </summary>
    public required string StatusMessage { get; set; }

    /// <summary>
    /// Amount of the surcharge by the terminal operator.
    /// </summary>
    public required decimal SurchargeAmount { get; set; }
}
