/*
 * An immutable record that gathers the values shown for one sale: header data, sold and returned
 * items, invoices, totals, VAT, payments and rounding. Members marked required must be set in
 * every object initializer, while the nullable ones may stay null.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Receipts;

/// <summary>One sale (or return) as shown on a paper receipt.</summary>
public sealed record ReceiptSale
{
    public required string Number { get; init; }

    public required DateTimeOffset CompletedAt { get; init; }

    public required string Operator { get; init; }

    public string? CustomerName { get; init; }

    public string? CustomerAddress { get; init; }

    public ReceiptLoyalty? LoyaltyPoints { get; init; }

    /// <summary>
    /// Kept separate from ReturnItems, so one receipt can carry both sold and returned lines.
    /// </summary>
    public required IReadOnlyList<ReceiptItem> Items { get; init; }

    public required IReadOnlyList<ReceiptItem> ReturnItems { get; init; }

    public required IReadOnlyList<ReceiptInvoice> Invoices { get; init; }

    public decimal? DebtorSettlement { get; init; }

    public decimal? Deposit { get; init; }

    public required decimal Total { get; init; }

    public required decimal TotalWithDiscount { get; init; }

    public required decimal Vat { get; init; }

    public decimal? VatRate { get; init; }

    /// <summary>
    /// Each entry pairs a name with an amount, and the list can hold several entries.
    /// </summary>
    public required IReadOnlyList<ReceiptPayment> Payments { get; init; }

    public required decimal Rounding { get; init; }

    public required decimal CashBack { get; init; }

    public string? PublicNote { get; init; }
}
