/*
 * Immutable record that bundles one demo-data outcome: a success flag, a date window and its
 * source, record counts by kind, per-step import results, errors and notes.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// Positional parameters become init-only properties, so an adjusted result must be produced with a
/// with-expression.
/// </summary>
public sealed record DemoDocumentResult(
    bool Ok,
    DateTimeOffset WindowFrom,
    DateTimeOffset WindowTo,
    DemoWindowSource WindowSource,
    int PurchaseInvoiceCount,
    int PurchaseLineCount,
    int SalesInvoiceCount,
    int SalesLineCount,
    int CustomerPaymentCount,
    int SupplierPaymentCount,
    int OpenInvoiceCount,
    IReadOnlyList<DemoImportResult> Steps,
    IReadOnlyList<string> Errors,
    IReadOnlyList<string> Notes);
