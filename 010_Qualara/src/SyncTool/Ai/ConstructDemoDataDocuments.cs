/*
 * Immutable record of counts of demo purchase and sales documents, payments and open invoices,
 * with string window bounds, window source and notes.
 */
using System.Collections.Generic;

namespace Qualara.SyncTool.Ai;

public sealed record ConstructDemoDataDocuments(
    string WindowFrom, string WindowTo, string WindowSource,
    int PurchaseInvoices, int PurchaseLines,
    int SalesInvoices, int SalesLines,
    int CustomerPayments, int SupplierPayments,
    int OpenInvoices,
    IReadOnlyList<string> Notes);
