#nullable enable

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// One purchase invoice, display-ready: supplier, invoice number, date and gross amount.
/// </summary>
public sealed record DemoPurchaseInvoiceDescriptor(
    string SupplierIdentifier,
    string InvoiceNumber,
    DateTimeOffset InvoiceDate,
    decimal GrossAmount);

/// <summary>What a demo payment creation run reports back to the user.</summary>
public sealed record DemoPaymentCreationResult(
    int CustomerPaymentCount,
    int SupplierPaymentCount,
    int OpenInvoiceCount,
    string DraftDisplayName,
    IReadOnlyList<string> Errors,
    IReadOnlyList<string> Notes);
