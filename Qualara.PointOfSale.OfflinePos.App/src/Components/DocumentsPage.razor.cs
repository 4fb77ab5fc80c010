/*
 * Drives one list page for a single DocumentKind: quotes, purchase invoices or purchase orders.
 * Kind selects the list name, title, preset filter lists, grid columns and number caption;
 * ListName, Title, Lists and NumberCaption throw for any other kind, while Columns falls back to
 * the purchase-invoice columns. The purchase-invoice actions work on the document held in _open
 * and do nothing when none is open. Discard, payment ban and move to draft run through
 * ChangeAsync, while copy and credit handle their own busy flag and errors. Row styling and the
 * supplier and user columns read _supplierNames and _userNames, which are filled elsewhere in the
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ExhaustiveMatching;
using Qualara.Financial.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// One list for the whole document table — quotes and purchase orders too, not just invoices: what
/// the document is, the customer (or supplier) beside it, and a grid over the loaded window.
public partial class DocumentsPage : ComponentBase
{
    [Parameter] public DocumentKind Kind { get; set; }
    [Parameter] public int? InitialId { get; set; }
    [Parameter] public bool CreateOnOpen { get; set; }
    [Parameter] public EventCallback<int> OnOpenTask { get; set; }
    [Parameter] public EventCallback<int> OnOpenOrder { get; set; }
    [Parameter] public EventCallback<(DocumentKind Kind, int Id)> OnOpenDocument { get; set; }
    [Parameter] public EventCallback<int> OnOpenReceipt { get; set; }
    [Parameter] public EventCallback<int> OnNewTaskForQuote { get; set; }

    /// The supplier names for the supplier column; `null` while there are none.
    IReadOnlyList<string> SupplierOptions =>
        _supplierNames.Count > 0 ? _supplierNames : null;

    string ListName => Kind switch
    {
        DocumentKind.Quotes => "SaleOrderQuoteList",
        DocumentKind.PurchaseInvoices => "FinancialPurchaseInvoiceScreen",
        DocumentKind.PurchaseOrders => "FinancialPurchaseOrderScreen",
        _ => throw ExhaustiveMatch.Failed(Kind),
    };

    string Title => Kind switch
    {
        DocumentKind.Quotes => T["Tilbud"],
        DocumentKind.PurchaseInvoices => T["Købsfakturaer"],
        DocumentKind.PurchaseOrders => T["Indkøbsordrer"],
        _ => throw ExhaustiveMatch.Failed(Kind),
    };

    /// <summary>
    /// Only asks, without discarding: it stores in _confirmInvoiceDiscard whether the open invoice
    /// still has open credit notes, and DiscardInvoiceAsync is the step that acts.
    /// </summary>
    Task AskDiscardInvoiceAsync() => _open is not { } doc ? Task.CompletedTask : ChangeAsync(async () =>
        _confirmInvoiceDiscard = await Docs.HasOpenCreditNotesAsync(doc.Row.Id));

    Task DiscardInvoiceAsync()
    {
        // Cleared before the discard starts, so the confirmation state is reset even when no
        // document is open and nothing is discarded.
        _confirmInvoiceDiscard = null;
        return _open is not { } doc ? Task.CompletedTask : ChangeAsync(async () => await Docs.DiscardPurchaseInvoiceAsync(doc.Row.Id));
    }

    Task SetPaymentBanAsync(bool banned) => _open is not { } doc
        ? Task.CompletedTask : ChangeAsync(() => Docs.SetPaymentBanAsync(doc.Row.Id, banned));

    /// <summary>
    /// Copy and credit share NewInvoiceFromAsync and differ only in the service call, which takes
    /// the open invoice's id and returns the id of the new invoice.
    /// </summary>
    async Task CopyInvoiceAsync() => await NewInvoiceFromAsync(Docs.CopyPurchaseInvoiceAsync);
    async Task CreditInvoiceAsync() => await NewInvoiceFromAsync(Docs.CreditPurchaseInvoiceAsync);

    /// A copy or credit of the open purchase invoice, opened as its own document.
    async Task NewInvoiceFromAsync(Func<int, Task<int>> make)
    {
        if (_open is not { } current) return;
        // The busy flag and cleared error cover both the service call and the list reload, and the
        // finally block resets the flag whatever they throw.
        _busy = true;
        _error = null;
        int? made = null;
        try
        {
            made = await make(current.Row.Id);
            // The list is reloaded first so that the new invoice is in the loaded rows before it
            // is opened below.
            await LoadAsync();
        }
        catch (Exception error) when (error is not OutOfMemoryException)
        {
            // A lost connection gets a fixed localized message; every other failure except
            // OutOfMemoryException goes through Errors.Report.
            _error = error is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(error);
        }
        finally { _busy = false; }

        // Runs after the busy flag is cleared. If the copy succeeded but LoadAsync then threw,
        // made already holds the id, so the new invoice is still opened.
        if (made is { } id) await OpenAsync(id);
    }

    /// <summary>
    /// The service returns an error text or null. A non-null text is rethrown as
    /// InvalidOperationException inside the ChangeAsync delegate, so this failure follows the same
    /// path as other ChangeAsync failures.
    /// </summary>
    Task MoveInvoiceToDraftAsync() => _open is not { } doc ? Task.CompletedTask : ChangeAsync(async () => { if (await Docs.MovePurchaseInvoiceToDraftAsync(doc.Row.Id) is { } error) throw new InvalidOperationException(error); });

    async Task ShowQuoteCustomerAsync(int customerId, QuoteCustomerTab tab)
    {
        // The tabs work as a toggle: choosing the tab that is already shown closes the panel by
        // setting None.
        if (_quoteCustomerTab == tab)
        {
            _quoteCustomerTab = QuoteCustomerTab.None;
            return;
        }

        _quoteCustomerTab = tab;
        try
        {
            // Entries and stock are each fetched once and then reused from _quoteEntries and
            // _quoteStock. Any tab other than Entries loads the stock.
            if (tab == QuoteCustomerTab.Entries)
            {
                if (_quoteEntries is null)
                    _quoteEntries = await CustomerAccounts.EntriesAsync(customerId);
            }
            else if (_quoteStock is null)
            {
                _quoteStock = await CustomerStock.ForCustomerAsync(customerId);
            }
        }
        catch (Exception error) when (error is not OutOfMemoryException)
        {
            // The tab stays selected after a failed load, and the matching cache stays null, so
            // choosing the tab again after closing it retries the fetch.
            _error = Errors.Report(error);
        }
    }

    /// The table's lists, each a preset grid filter. Quotes work the same way as the purchase kinds.
    IReadOnlyList<(DocumentFilter Filter, string Label, GridState State)> Lists() => Kind switch
    {
        DocumentKind.Quotes =>
        [
            (DocumentFilter.Open, Texts.K("Åbne"),
                OnStates("State", Documents.QuoteStateName(SalesOrderQuoteState.Draft))),
            (DocumentFilter.Done, Texts.K("Accepterede og kasserede"),
                OnStates("State", Documents.QuoteStateName(SalesOrderQuoteState.Accepted),
                    Documents.QuoteStateName(SalesOrderQuoteState.Discarded),
                    Documents.QuoteStateName(SalesOrderQuoteState.OtherRevisionAccepted))),
            (DocumentFilter.All, Texts.K("Alle"), new GridState())
        ],
        DocumentKind.PurchaseInvoices =>
        [
            (DocumentFilter.Open, Texts.K("Til betaling"),
                Remaining(OnStates("PurchaseInvoiceState", Documents.PurchaseStateName(PurchaseInvoiceState.Booked),
                        Documents.PurchaseStateName(PurchaseInvoiceState.PaymentInProgress)),
                    new GridFilter { From = 0.01M })),
            (DocumentFilter.Done, Texts.K("Betalte"),
                Remaining(new GridState(),
                    new GridFilter { From = 0M, To = 0M })),
            (DocumentFilter.All, Texts.K("Alle"), new GridState())
        ],
        DocumentKind.PurchaseOrders =>
        [
            (DocumentFilter.Open, Texts.K("Åbne"),
                OnStates("PruchaseOrderState", Documents.PurchaseOrderStateName(PurchaseOrderState.Draft),
                    Documents.PurchaseOrderStateName(PurchaseOrderState.PendingApproval),
                    Documents.PurchaseOrderStateName(PurchaseOrderState.Ordered))),
            (DocumentFilter.Done, Texts.K("Afsluttede og kasserede"),
                OnStates("PruchaseOrderState", Documents.PurchaseOrderStateName(PurchaseOrderState.Completed),
                    Documents.PurchaseOrderStateName(PurchaseOrderState.Discarded))),
            (DocumentFilter.All, Texts.K("Alle"), new GridState())
        ],
        _ => throw ExhaustiveMatch.Failed(Kind),
    };

    /// <summary>
    /// Every preset list except "All" is built from this: an Options filter on one state column.
    /// For example, the quote "Open" list keeps only rows whose State matches the Draft state name.
    /// The column key has to match the Key used in Columns.
    /// </summary>
    static GridState OnStates(string column, params string[] states)
    {
        var state = new GridState();
        // The spread copies the state names into the filter's Options collection.
        state.Filters[column] = new GridFilter { Options = [.. states] };
        return state;
    }

    /// The rule on `RemainingAmount`.
    static GridState Remaining(GridState state, GridFilter remaining)
    {
        // Changes and returns the same GridState. With From = 0.01 the invoice "Open" list keeps
        // Booked or PaymentInProgress rows that have at least 0.01 left to pay. With From = 0 and
        // To = 0 the "Paid" list keeps rows of any state with nothing remaining.
        state.Filters["RemainingAmount"] = remaining;
        return state;
    }

    IReadOnlyList<GridColumn<HomeListRow>> Columns()
    {
        // In the state column, Option keeps only the text before the first " · ". A state shown
        // with extra text after that separator therefore still matches its plain option name, and
        // OptionOfId turns a numeric id back into a name by casting it to PurchaseOrderState. The
        // order columns use the same misspelled state key as the order lists in Lists.
        if (Kind == DocumentKind.PurchaseOrders)
            return
            [
                new() { Key = "Identifier", Caption = T["Nummer"], Text = it => it.Number },
                new()
                {
                    Key = "SupplierDisplayName", Caption = T["Leverandør"], Filter = GridFilterKind.Options,
                    Text = it => it.Name ?? "", Options = SupplierOptions
                },
                new() { Key = "SupplierReference", Caption = T["Reference"], Text = it => it.Subject ?? "" },
                new()
                {
                    Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange,
                    Text = it => Day(it.Date), Date = it => it.Date
                },
                new()
                {
                    Key = "PruchaseOrderState", Caption = T["Status"], Filter = GridFilterKind.Options,
                    Text = it => it.State ?? "", Option = it => it.State?.Split(" · ")[0],
                    Options = [.. Enum.GetValues<PurchaseOrderState>().Select(Documents.PurchaseOrderStateName)],
                    OptionOfId = id => Documents.PurchaseOrderStateName((PurchaseOrderState)id)
                },
                new()
                {
                    Key = "TotalAmount", Caption = T["Beløb"], Filter = GridFilterKind.NumberRange,
                    SupportsExcludeZero = true, Text = it => it.Amount.ToString("N2", Danish),
                    Number = it => it.Amount, Sum = true
                }
            ];
        // For quotes, a user id with no entry in _userNames gives the default value from
        // GetValueOrDefault instead of throwing.
        if (Kind == DocumentKind.Quotes) return Grid.QuoteGridColumnExtensions.QuoteColumns(
            T, Catalog.StoreName,
            user => _userNames.GetValueOrDefault(user));
        // In these purchase-invoice columns, RemainingAmount shows HomeListRow.Amount, which the
        // order columns show as TotalAmount. RowClass uses the same Amount for its overdue check.
        // PaymentDate allows an empty filter so that invoices without a due date can be selected.
        return
        [
            new() { Key = "Identifier", Caption = T["Nummer"], Text = it => it.Number },
            new()
            {
                Key = "SupplierDisplayName", Caption = T["Leverandør"], Filter = GridFilterKind.Options,
                Text = it => it.Name ?? "", Options = SupplierOptions
            },
            new() { Key = "Subject", Caption = T["Emne"], Text = it => it.Subject ?? "" },
            new()
            {
                Key = "InvoiceDate", Caption = T["Fakturadato"], Filter = GridFilterKind.DateRange,
                Text = it => Day(it.Date), Date = it => it.Date
            },
            new()
            {
                Key = "PaymentDate", Caption = T["Forfald"], Filter = GridFilterKind.DateRange, SupportsEmpty = true,
                Text = it => Day(it.Due), Date = it => it.Due
            },
            new()
            {
                Key = "PurchaseInvoiceState", Caption = T["Status"], Filter = GridFilterKind.Options,
                Text = it => it.State ?? "",
                Options = [.. Enum.GetValues<PurchaseInvoiceState>().Select(Documents.PurchaseStateName)],
                OptionOfId = id => Documents.PurchaseStateName((PurchaseInvoiceState)id)
            },
            new()
            {
                Key = "RemainingAmount", Caption = T["Rest"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Amount.ToString("N2", Danish), Number = it => it.Amount, Sum = true
            }
        ];
    }

    /// <summary>
    /// Builds the localized caption from the kind and the document number. For example, "Tilbud
    /// {0}" is formatted with the quote's number.
    /// </summary>
    string NumberCaption(string number) => Kind switch
    {
        DocumentKind.Quotes => T.Format("Tilbud {0}", number),
        DocumentKind.PurchaseInvoices => T.Format("Købsfaktura {0}", number),
        DocumentKind.PurchaseOrders => T.Format("Indkøbsordre {0}", number),
        _ => throw ExhaustiveMatch.Failed(Kind),
    };

    /// Purchase invoices past their due date with something left to pay are marked overdue.
    string RowClass(HomeListRow row) => string.Join(" ", new[]
    {
        "documents-row", _open?.Row.Id == row.Id ? "grid-row-on" : null,
        Kind == DocumentKind.PurchaseInvoices && row.Due?.Date is { } date &&
        date < Time.GetLocalNow().Date && row.Amount > 0
            ? "home-list-overdue" : null
    }.OfType<string>());
}
