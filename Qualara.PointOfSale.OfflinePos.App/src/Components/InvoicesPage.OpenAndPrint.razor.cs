/*
 * Holds the invoice panel's injected services and state, and opens and prints invoices. Open
 * clears state left from the previous invoice and records a back-trail place. When online, it
 * loads the report choices once, then fetches related orders, credit notes and the invoice detail.
 * Each result is kept only if the same invoice is still open, so a slow earlier load cannot
 * overwrite a later one. PrintAsync renders the open invoice and either sends it to a printer or
 * shows it as a PDF preview. Failures are logged or reported, never thrown.
 */
using System.Globalization;

using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using ExhaustiveMatching;

using Microsoft.AspNetCore.Components;


namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The invoice area: invoices found by text and opened in a panel, whose header and lines
/// the user can change before collecting.</summary>
public partial class InvoicesPage
{
    [Inject] FieldStyle Fields { get; set; } = null!;
    [Inject] ProductStockHistory CustomerStock { get; set; } = null!;
    [Inject] Customers CustomerAccounts { get; set; } = null!;
    [Inject] OnlineLists Lists { get; set; } = null!;
    [Inject] TimeProvider Time { get; set; } = null!;
    [Inject] BulkInvoicing BulkRebook { get; set; } = null!;
    [Inject] RegisterAccess Access { get; set; } = null!;
    [Inject] ReportPrints Reports { get; set; } = null!;
    [Inject] SalesOrders OrderList { get; set; } = null!;
    [Inject] OrderEditing OrderSetup { get; set; } = null!;
    [Inject] Invoices InvoiceList { get; set; } = null!;
    [Inject] BackTrail Trail { get; set; } = null!;
    [Inject] LogicalPrinters PrintRouter { get; set; } = null!;
    [Inject] UiErrors Errors { get; set; } = null!;
    [Inject] Texts T { get; set; } = null!;
    InvoiceListItem? _open;
    string? _error, _message, _preview;
    bool _busy;
    InvoiceDetail? _detail;
    int? _lineLocationId;
    (IReadOnlyList<SentMailRow> Mail, IReadOnlyList<SmsRow> Sms)? _sent;
    IReadOnlyList<PaymentLinkRow> _paymentLinks = [];
    IReadOnlyList<EanRequisitionRow> _eanRequisitions = [];
    IReadOnlyList<InvoiceListItem> _ticked = [];
    IReadOnlyList<string> _subscriptions = [];

    CustomerTab _customerTab;
    IReadOnlyList<CustomerEntry>? _customerEntries;
    IReadOnlyList<StockMovement>? _customerStock;
    IReadOnlyList<SalesOrderListItem> _relatedOrders = [];
    IReadOnlyList<InvoiceListItem> _creditNotes = [];
    string _search = "";
    readonly HashSet<int> _tasksToComplete = [];
    readonly Dictionary<MissingAttributes, List<AttributeEdit>> _missingEdits = [];
    string _lineQuantity = "", _linePrice = "", _lineDiscount = "";
    IReadOnlyList<CostInstanceHit> _machineHits = [];
    string _machineQuery = "", _partSaleCost = "";
    IReadOnlyList<OrderLineLocation> _lineLocations = [];
    IReadOnlyList<ActionCodeInfo> _lineActionCodes = [];
    IReadOnlyList<ActionCodeInfo> _actionCodes = [];
    readonly HashSet<int> _fixedChosen = [];
    IReadOnlyList<InvoiceContact> _contactPersons = [];
    IReadOnlyList<CustomerAddressOption> _newCustomerAddresses = [];
    IReadOnlyList<(int Id, string Name)> _reports = [];
    int _reportId;
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    async Task Open(InvoiceListItem invoice)
    {
        // The customer tab and its cached entries and stock are reset only when a different
        // invoice opens, so reopening the same invoice keeps them.
        if (_open?.Id != invoice.Id) { _customerTab = CustomerTab.None; _customerEntries = null; _customerStock = null; }
        _open = invoice;
        Trail.Here(new BackPlace(PosPage.Invoices, T.Format("Faktura {0}", invoice.Identifier), invoice.Id));
        _preview = _message = null;
        _detail = null;
        // When offline, the method stops here with the detail cleared, and nothing is fetched.
        if (!Access.IsOnline) return;
        if (_reports.Count == 0) await LoadReportsAsync();
        // These are set to null despite their non-nullable types; of them, only related orders and
        // credit notes are refilled in this method, and they stay null if that fetch fails.
        _relatedOrders = null!;
        _creditNotes = null!;
        _sent = null;
        _subscriptions = null!;
        _paymentLinks = null!;
        _eanRequisitions = null!;
        try
        {
            var orders = await OrderList.ListAsync(null, [], new SalesOrderListFilter { InvoiceId = invoice.Id });
            // A credit note gets no credit-note lookup. Otherwise invoices are listed by this
            // invoice's id, and the invoice itself is filtered out of the result below.
            var notes = invoice.IsCreditNote ? [] : await InvoiceList.ListAsync(null, null, null, null, invoice.Id, null, null);
            // The user may open another invoice while the awaits run, so results are applied only
            // if this invoice is still the open one.
            if (_open?.Id == invoice.Id) { _relatedOrders = orders; _creditNotes = notes.Where(it => it.Id != invoice.Id).ToList(); }
        }
        catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
        // This is a separate try, so the detail still loads when the order or credit-note lookups
        // fail.
        try
        {
            var detail = await InvoiceList.DetailAsync(invoice.Id);
            if (_open?.Id == invoice.Id) _detail = detail;
        }
        catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
    }
    async Task LoadReportsAsync()
    {
        try
        {
            _reports = await Reports.ReportsForAsync("Financial.Invoice");
            // On an empty list, FirstOrDefault yields a default tuple, so the id becomes 0;
            // PrintAsync then passes null instead of an id.
            _reportId = _reports.FirstOrDefault().Id;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); }
    }
    async Task MarkDeliveredAsync(int invoiceId, InvoiceDeliveredByKind deliveredBy)
    {
        // A failure here is only logged, so the print message already set still stands.
        try { await InvoiceList.MarkDeliveredAsync(invoiceId, deliveredBy); }
        catch (Exception e) when (e is not OutOfMemoryException) { Errors.Log(e); }
    }
    async Task PrintAsync()
    {
        // The caller must have an invoice open; the invoice is captured once so that later changes
        // to the open invoice do not affect this print.
        var invoice = _open!;
        _busy = true;
        _error = null;
        try
        {
            var document = await Reports.InvoiceAsync(invoice.Id, T.Format("Faktura {0}", invoice.Identifier), _reports.Count > 0 ? _reportId : null);
            if (PrintRouter.CanPrint)
            {
                var where = await PrintRouter.PrintAsync(document, false);
                _message = where ?? T.Format("Faktura {0} er sendt til printeren.", invoice.Identifier);
                // The invoice is marked delivered as printed only when the router returns null; a
                // returned text becomes the message instead.
                if (where is null) await MarkDeliveredAsync(invoice.Id, InvoiceDeliveredByKind.Printed);
            }
            else _preview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
        }
        catch (Exception e) when (e is not OutOfMemoryException) { _error = Errors.Report(e); }
        finally { _busy = false; }
    }
}
