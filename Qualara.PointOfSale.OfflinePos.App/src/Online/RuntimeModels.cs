using System;
using System.Collections.Generic;
using Qualara.Core.Contract;
using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Immutable detail briefing shown in the modal panel. Captures the documents as of the fetch;
/// button enablement comes from the gate predicates of the two small pure state machines, and the
/// rendering flags come from the doc-type rules below.
/// </summary>
/// <param name="Remaining">Optional value line (quote valid-to expiry / invoice still-to-pay).</param>
public sealed record DocumentDetail(HomeListRow Row, string StateName, string Note, decimal Total, decimal? Remaining,
    IReadOnlyList<DocumentLine> Lines, bool CanDiscard)
{
    /// <summary>
    /// The open order's head when <see cref="HomeListRow.IsOrder"/>; null otherwise. The web
    /// breadcrumb reads the order number, title, date and state from it.
    /// </summary>
    public PurchaseOrderHead? OrderHead { get; init; }

    /// <summary>
    /// True when the contract-order order action is available (an open purchase order, not
    /// discarded, not closed). Mirrors the <c>Cco_OnOrderReceiveOrder</c> status condition.
    /// </summary>
    public bool CanOrder { get; init; }

    /// <summary>
    /// True when the open order's line items may be edited (contract-order draft). Gates the line
    /// add/edit/delete affordances; consolidation changes then re-post via the delete-and-recreate
    /// line edit before the receipt.
    /// </summary>
    public bool CanEditLines { get; init; }

    /// <summary>
    /// True when this open order is on hold pending approval (state Approval, where EditLines is
    /// false). Renders the pending-approval notice next to the still-editable totals view.
    /// </summary>
    public bool IsPendingApproval { get; init; }

    /// <summary>
    /// True when an open contract-order order may be discarded: quote state (admin) and status
    /// not discarded. Mirrors the <c>_OnQuoteDiscard</c> status condition.
    /// </summary>
    public bool CanDiscardOrder { get; init; }

    /// <summary>
    /// True when a quote order may be moved back to draft: quote state (admin) and status
    /// discarded. Mirrors the <c>_OnQuoteNew</c>/<c>_OnQuoteReactivate</c> status condition.
    /// </summary>
    public bool CanMoveOrderToDraft { get; init; }

    /// <summary>
    /// True when a quote order may be completed (converted into a purchase order): quote state
    /// (admin) and status equal to the contract-order-valid state, not discarded. Mirrors the
    /// <c>onQuote_complete</c> status conditions.
    /// </summary>
    public bool CanCompleteOrder { get; init; }

    /// <summary>
    /// True when the open order is quote-state and discarded — i.e. <see cref="CanMoveOrderToDraft"/>,
    /// not the merely state-Approval notice. Lets the web panel show a discarded-quote notice
    /// (with a move-to-draft button) when there are no lines to render.
    /// </summary>
    public bool IsDiscardedQuote { get; init; }

    /// <summary>
    /// The formatted order-face total (<c>Vor_DisposeFinalValue</c>, locale currency symbol per
    /// the doc currency — the list row's money markup twin); <c>null</c> when unpriced. Shown as
    /// the modal's line-total display — the list row deliberately shows no total, matching the
    /// reference client.
    /// </summary>
    public string? CurrencyTotal { get; init; }

    /// <summary>
    /// The order's supplier (head.Dne_Id); null for invoices (no supplier concept here — an
    /// invoice picked in the quote-instantiation dialog starts unset and is keyed afterwards).
    /// </summary>
    public int? SupplierId { get; init; }

    /// <summary>
    /// True when purchase-invoice actions may run for the open order (accounting transfer
    /// allowed and accounting booking permitted — state Approval, non-account-debit order
    /// types, not an account-debit order). Mirrors the <c>onIPInvoiceTransfer</c>,
    /// <c>Cal_OnCharges</c>, <c>Cal_OnReceipts</c>, <c>Cal_Storage</c> status conditions.
    /// </summary>
    public bool CanInvoiceOrder { get; init; }

    /// <summary>
    /// The document's invoice-approval hold (latest APR row), or null when it has none.
    /// Non-null means the booking transfer happened and the draft waits for an approver —
    /// the web panel locks its editing affordances and shows the waiting-for-approval notice.
    /// </summary>
    public InvoiceApproval? PendingApproval { get; init; }

    /// <summary>
    /// True when the invoice-approval request action may run (rule on, transfer allowed,
    /// booking permitted, no hold yet — account-debit orders included). Mirrors
    /// <c>onApproval_invoice</c>.
    /// </summary>
    public bool CanRequestApproval { get; init; }

    /// <summary>
    /// True when the open order may be stocked from the web (booking, charges, storage).
    /// Implies <see cref="CanInvoiceOrder"/>; mirrors the <c>Cal_Booking</c> status condition
    /// plus the non-empty order-row gates.
    /// </summary>
    public bool CanStock { get; init; }

    // Invoice-detail equivalents of the order gates (same predicate-driven structure).

    /// <summary>
    /// True when the open document is an invoice — not yet booked (draft), booked (open
    /// invoice), payment-banned, or cancelled. The web detail branches the action set, the
    /// basis panel and the wording on this; <see cref="Row"/>'s kind may move between
    /// invoice and order with these transitions.
    /// </summary>
    public bool IsDraftInvoice { get; init; }

    /// <summary>
    /// True when the invoice-discard action may run. Same gate as the order discard
    /// (<see cref="CanDiscardOrder"/>), kept under the invoice terminology.
    /// </summary>
    public bool CanDiscardInvoice { get; init; }

    /// <summary>
    /// True when the move-invoice-back-to-draft action may run — a non-printed
    /// (bad-debtor / NoT printed) invoice in a revivable state, not discarded.
    /// </summary>
    public bool CanMoveInvoiceToDraft { get; init; }

    /// <summary>
    /// True when the invoice-book action may run: state Approval, not discarded, not an
    /// account-debit order type. The accounting transfer's validate-and-save then runs,
    /// failing to the inline message.
    /// </summary>
    public bool CanBookInvoice { get; init; }

    /// <summary>
    /// True when the open invoice is booked — in the open states (state Approval + VALID
    /// status: the same booking state that gates CanInvoiceOrder, minus the Kasse rule
    /// which also covers VALID-C opens), where subsequent references may run: add-collection,
    /// delete-collection, BANNE, credit-note. Gates the sub-dialogs' availability and the Add
    /// row's visibility; the quote instantiation further gates on the dialogs' own printed
    /// checks.
    /// </summary>
    public bool IsBookedInvoice { get; init; }

    /// <summary>
    /// The accounting booking's validation error for an account-debit (AR/AP) open order, or
    /// null when the transfer passes. Shown as the inline message the reference client puts in
    /// the booking dialog's validate results.
    /// </summary>
    public string? AccountingBookingError { get; init; }

    /// <summary>
    /// True/false/null per the head (null = not loaded / a quote order): the payment-ban
    /// badge, and the ban/unban row-menu pick the opposite action.
    /// </summary>
    public bool? IsPaymentBanned { get; init; }

    // Detail-dialog capabilities (Cal_Detail*): the SignalR process actions, enablement-driven like
    // the order actions, and the edit rules (stocked edit actions gate on CanStock).

    /// <summary>True when the listed order or invoice may be processed.</summary>
    public bool CanProcess { get; init; }

    /// <summary>
    /// The open invoice's detail head, used by the web panel for the invoice plate (booking/execution
    /// date) and the supplier-reference placeholder; null when not loaded.
    /// </summary>
    public PurchaseInvoiceHead? InvoiceHead { get; init; }

    /// <summary>The supplier's VAT details, or null when not loaded.</summary>
    public SupplierVat? SupplierVat { get; init; }

    /// <summary>The document's charges, or null when not loaded.</summary>
    public IReadOnlyList<PurchaseCharge>? Charges { get; init; }

    /// <summary>The documents related to this one, or null when not loaded.</summary>
    public IReadOnlyList<RelatedDocument>? Related { get; init; }

    /// <summary>The document's customer, or null when it has none.</summary>
    public int? CustomerId { get; init; }

    /// <summary>The heading shown over the related documents.</summary>
    public string? RelatedTitle { get; init; }
}

/// <summary>
/// A billed receipt selectable for the invoice-from-receipt instantiation: Sappro listing order
/// (Id ascending), with the delivery date and the external booking reference carried so the list
/// can show and filter both. The server re-computes and re-validates.
/// </summary>
public sealed record InvoiceableReceipt(int Id, string Identifier, DateTimeOffset? DeliveryDate,
    string SupplierReference);
