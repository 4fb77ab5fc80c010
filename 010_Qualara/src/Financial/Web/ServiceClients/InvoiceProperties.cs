namespace Qualara.Financial.Web.ServiceClients;

using System;

/// <summary>
/// Describes the invoice properties which can be requested via different queries which return invoices.
/// </summary>
[Flags]
public enum InvoiceProperties
{
    /// <summary>
    /// No additional properties are requested (<see cref="Invoice.InvoiceItems"/> are not requested).
    /// </summary>
    Basic = 0,

    /// <summary>
    /// See <see cref="Invoice.InvoiceItems"/>.
    /// </summary>
    InvoiceItems = 1,

    /// <summary>
    /// See <see cref="Invoice.ConvertSource"/>.
    /// </summary>
    ConvertSource = 2,

    /// <summary>
    /// See <see cref="Invoice.EPayPayment"/>.
    /// </summary>
    InvoiceEPayPayment = 4,

    /// <summary>
    /// See <see cref="InvoiceItem.Details"/>.
    /// </summary>
    InvoiceItemsDetails = 8,

    /// <summary>
    /// See <see cref="Invoice.HistoricRecords"/>.
    /// </summary>
    HistoricRecords = 16,

    /// <summary>
    /// See <see cref="Invoice.AccountingDraftFlows"/>.
    /// </summary>
    AccountingDraftFlows = 32,

    /// <summary>
    /// See <see cref="InvoiceItem.Rentals"/>.
    /// </summary>
    Rentals = 64,

    /// <summary>
    /// All possible invoice properties are requested.
    /// </summary>
    All = Basic | InvoiceItems | ConvertSource | InvoiceEPayPayment | InvoiceItemsDetails | HistoricRecords | AccountingDraftFlows | Rentals
}
