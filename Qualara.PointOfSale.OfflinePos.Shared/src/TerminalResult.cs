namespace Qualara.PointOfSale.OfflinePos.Shared.Payments;

/// <summary>
/// What a card terminal answered: the outcome, and for an approval the transaction, the card and
/// the receipts it printed; otherwise the text to show.
/// </summary>
public sealed record TerminalResult(
    TerminalOutcome Outcome,
    string? TransactionId = null,
    string? CardName = null,
    string? Message = null,
    string? CustomerReceipt = null,
    string? MerchantReceipt = null);

public enum TerminalOutcome
{
    Approved,
    Declined,
    Cancelled,
    Failed,
    /// <summary>The payment may have gone through; only the terminal knows.</summary>
    Unknown,
    /// <summary>No terminal could be reached or none is set up, so nothing was started.</summary>
    NoAnswer,
    /// <summary>This device cannot take the payment at all.</summary>
    Technical,
}
