/*
 * Immutable records for goods receipts: stock adjustment rows, VAT options, a supplier's VAT
 * settings and related document references.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record StockAdjustmentRow(
    string Product,
    decimal Quantity,
    decimal NetPrice,
    decimal StockPrice,
    decimal PriceDifference,
    decimal Difference);

public sealed record VatOption(int Id, string Name, decimal Rate);

public sealed record SupplierVat(VatOption? Default, VatOption? Custom, bool IsExempt);

/// <summary>
/// Kind and both ids default to null, so only Text is required.
/// </summary>
public sealed record RelatedDocument(string Text, DocumentKind? Kind = null, int? Id = null, int? ReceiptId = null);
