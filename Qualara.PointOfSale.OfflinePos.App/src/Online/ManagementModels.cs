/*
 * Immutable records carrying management data: restock suggestions, invoice process checks,
 * order-to-receipt line matches, negative stock entries and invoice approvals.
 */
using System;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Nachbestell-Vorschlag.</summary>
public sealed record RestockSuggestion(
    int ProductId,
    int? VariantId,
    string Name,
    string Identifier,
    decimal Stock,
    decimal Ordered,
    decimal? Reserved,
    int? Min,
    int? Max,
    decimal? Recommended,
    decimal CostPrice)
{
    /// <summary>
    /// Supplier values are init-only, so they are set through an object initializer after the
    /// positional constructor.
    /// </summary>
    public int? SupplierId { get; init; }

    public string SupplierName { get; init; }
}

/// <summary>
/// Question may be omitted and then defaults to null.
/// </summary>
public sealed record InvoiceProcessCheck(string? Refusal, string? Question = null);

public sealed record OrderLineMatch(
    int OrderId,
    string OrderIdentifier,
    int OrderItemId,
    int? ReceiptId,
    string ReceiptIdentifier,
    int? ReceiptItemId,
    decimal Quantity,
    bool Fits);

public sealed record NegativeStock(string Name, DateTimeOffset From);

public sealed record InvoiceApproval(int RequestId, int ApproverUserId, string ApproverName, string Comment);
