using System;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// A single supplier invoice with its supplier reference, dates, amounts and state.
/// </summary>
public sealed record SupplierInvoice(
    int Id,
    string Identifier,
    string SupplierReference,
    string Subject,
    DateTimeOffset? InvoiceDate,
    DateTimeOffset? PaymentDate,
    decimal Total,
    decimal Remaining,
    Financial.Web.ServiceClients.PurchaseInvoiceState State);

/// <summary>
/// A supplier offer with its cost price and whether it is the main supplier.
/// </summary>
public sealed record SupplierRow(
    int Id,
    int SupplierActorId,
    string Supplier,
    string Identifier,
    decimal? CostPrice,
    bool IsMain);
