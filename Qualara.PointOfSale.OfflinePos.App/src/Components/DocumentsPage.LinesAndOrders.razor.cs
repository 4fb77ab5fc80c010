/*
 * Holds the line-editing, approval, ordering and e-mail actions of the documents page for purchase
 * invoices, purchase orders and quotes. Most actions first check that a document is open in _open,
 * set _busy while a Docs call runs, and put any failure text into _error. Line edits and deletions
 * go through ChangeAsync, which closes the line editor and reopens the document after the change.
 * Approval, order-step and ordering calls get a failure string back or null; on null they reload
 * the list and then the open document.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class DocumentsPage : ComponentBase
{
    private static readonly System.Globalization.CultureInfo Danish = new("da-DK");
    private static readonly (Qualara.Financial.Web.ServiceClients.BankPaymentKind Type, string Texts)[] PaymentKinds =
    [
        (Qualara.Financial.Web.ServiceClients.BankPaymentKind.None, Texts.K("Ingen")),
        (Qualara.Financial.Web.ServiceClients.BankPaymentKind.AccountNumber, Texts.K("Bankkonto")),
        (Qualara.Financial.Web.ServiceClients.BankPaymentKind.FIK, Texts.K("FIK")),
        (Qualara.Financial.Web.ServiceClients.BankPaymentKind.Iban, Texts.K("IBAN")),
        (Qualara.Financial.Web.ServiceClients.BankPaymentKind.Cash, Texts.K("Kontant")),
        (Qualara.Financial.Web.ServiceClients.BankPaymentKind.ManualBankPayment, Texts.K("Manuel bankoverførsel")),
    ];
    private static readonly int[] FikCodes = [71, 73, 75, 1, 4, 15];
    /// <summary>
    /// Dictionary.GetValueOrDefault gives null for a user id that has no cached name.
    /// </summary>
    private string UserName(int user) => _userNames.GetValueOrDefault(user);
    [Inject] private LogicalPrinters PrintRouter { get; set; } = null!;
    [Inject] private ProductStockHistory CustomerStock { get; set; } = null!;
    [Inject] private Customers CustomerAccounts { get; set; } = null!;
    [Inject] private OnlineLists SentLists { get; set; } = null!;
    [Inject] private SalesOrderFiles Files { get; set; } = null!;
    [Inject] private ReportPrints Reports { get; set; } = null!;
    [Inject] private Suppliers SupplierList { get; set; } = null!;
    [Inject] private SnapshotCatalog Catalog { get; set; } = null!;
    [Inject] private OrderEditing Editing { get; set; } = null!;
    [Inject] private SaperaListStates ListStates { get; set; } = null!;
    [Inject] private TimeProvider Time { get; set; } = null!;
    [Inject] private TaskBoard TaskList { get; set; } = null!;
    [Inject] private Assistant Ai { get; set; } = null!;
    [Inject] private RegisterAccess Access { get; set; } = null!;
    [Inject] private BackTrail Trail { get; set; } = null!;
    [Inject] private Documents Docs { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    private string _search = "";
    private IReadOnlyList<GridColumn<HomeListRow>> _columns = [];
    private IReadOnlyList<string> _supplierNames = [];
    private IReadOnlyList<GridQuickFilter> _shared = [];
    private readonly Dictionary<int, string> _userNames = [];
    private string _approvalComment = "";
    private string _approverSearch = "";
    private IReadOnlyList<(int Id, string Name)> _approverHits = [];
    private string _serialsText = "";
    private IReadOnlyList<HomeListRow> _ticked = [];
    /// <summary>
    /// The chosen restock suggestions and their quantities are both keyed by the suggestion itself.
    /// </summary>
    private readonly HashSet<RestockSuggestion> _restockChosen = [];
    private readonly Dictionary<RestockSuggestion, decimal> _restockQuantities = [];
    /// <summary>
    /// The line editor keeps its fields as raw text, and Number parses them when the line is saved.
    /// </summary>
    private string _lineQuantity = "";
    private string _linePrice = "";
    private string _lineRemark = string.Empty;
    private string _lineSalesPrice = string.Empty;

    private Task SetLineVatAsync(DocumentLine line, VatOption vat)
    {
        if (_open is not { } doc) return Task.CompletedTask;
        return ChangeAsync(() => Docs.SetPurchaseInvoiceLineVatAsync(doc.Row.Id, line, vat));
    }
    /// <summary>
    /// Text with a comma is read as Danish style: dots are dropped as thousands separators and the
    /// comma becomes the decimal point, so "1.234,5" becomes "1234.5" and parses to 1234.5. Text
    /// without a comma is parsed as invariant, so "12.5" gives 12.5. Empty or unparseable text
    /// gives null.
    /// </summary>
    private static decimal? Number(string text) =>
        decimal.TryParse(text.Contains(',') ? text.Trim().Replace(".", "").Replace(',', '.') : text.Trim(),
            System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture,
            out var value)
            ? value
            : null;
    /// <summary>
    /// This method runs in two passes when a purchase-order sales price changes. The first call,
    /// with updateProduct null, may stop so the page can ask whether the product should be updated
    /// too. The page then calls again with true or false.
    /// </summary>
    private async Task SaveLineAsync(bool? updateProduct = null)
    {
        if (_open is not { } doc || _editLine is not { } line) return;
        // A blank sales price field, or one that does not parse, gives null, so no sales price is
        // sent. Invoices never send one.
        var salesPrice = Kind == DocumentKind.PurchaseOrders && !string.IsNullOrWhiteSpace(_lineSalesPrice) ? Number(_lineSalesPrice) : null;
        if (Kind == DocumentKind.PurchaseOrders && updateProduct is null && salesPrice is not null
            && salesPrice != line.SalesPrice)
        {
            _busy = true;
            try { _askProductSalesPrice = await Docs.PurchaseOrderUpdatesProductAsync(); }
            finally { _busy = false; }
            // When Docs says the product is affected, the method stops here and leaves
            // _askProductSalesPrice set so the question can be shown.
            if (_askProductSalesPrice) return;
        }
        // The question flag is cleared on every save that goes ahead, so a stale prompt does not
        // stay open.
        _askProductSalesPrice = false;
        await ChangeAsync(async () =>
        {
            // Parsing happens inside the change so that a bad number surfaces as _error through
            // ChangeAsync instead of escaping the handler.
            if (Number(_lineQuantity) is not { } quantity || Number(_linePrice) is not { } linePrice)
                throw new InvalidOperationException(T["Antal og pris skal være tal."]);
            // Purchase invoice lines take only quantity and price. The remark, the sales price and
            // the product-update choice apply to purchase orders alone.
            if (Kind == DocumentKind.PurchaseInvoices)
                await Docs.SavePurchaseInvoiceLineAsync(doc.Row.Id, line, quantity, linePrice);
            else
                await Docs.SavePurchaseOrderLineAsync(doc.Row.Id, line, quantity, linePrice, _lineRemark, salesPrice,
                    updateProduct == true);
        });
    }

    private Task DeleteLineAsync()
    {
        if (_open is not { } doc || _editLine is not { } line) return Task.CompletedTask;
        return ChangeAsync(() => Kind == DocumentKind.PurchaseInvoices
            ? Docs.DeletePurchaseInvoiceLineAsync(doc.Row.Id, line.Id)
            : Docs.DeletePurchaseOrderLineAsync(doc.Row.Id, line.Id));
    }

    // Every edit lands here; the dialog then reloads rather than patching rows in place.
    private async Task ChangeAsync(Func<Task> change)
    {
        _busy = true;
        _error = null;
        try
        {
            await change();
            // _editLine is cleared only after a successful change, so a failed save keeps the
            // editor open beside the error.
            _editLine = null;
            if (_open is { } doc) await OpenAsync(doc.Row.Id);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // An offline exception gets a fixed message. Any other exception is passed to
            // Errors.Report, and its result is shown. The when filter lets OutOfMemoryException
            // propagate.
            _error = ex is JalbeZa.OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
        }
        finally { _busy = false; }
    }

    private async Task ApprovalAsync(PurchaseOrderApproval step)
    {
        if (_open is not { } doc) return;
        _busy = true;
        // A non-null result is a failure message, and the document is left as it was.
        var failure = await Docs.PurchaseOrderApprovalAsync(doc.Row.Id, step);
        _busy = false;
        if (failure is not null) { _error = failure; return; }
        // The list is reloaded before the document is reopened, so the row's status in the list
        // matches the dialog.
        await LoadAsync();
        await OpenAsync(doc.Row.Id);
    }

    private async Task OpenEmailAsync()
    {
        if (_open is not { } doc) return;
        _busy = true; _error = null;
        try
        {
            // A send error from an earlier draft is cleared before a new draft is fetched.
            _emailError = null;
            // The draft shown is a quote e-mail on the quotes view and a purchase-order e-mail on
            // any other view.
            _email = Kind == DocumentKind.Quotes
                ? await Docs.QuoteEmailAsync(doc.Row.Id)
                : await Docs.PurchaseOrderEmailAsync(doc.Row.Id);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException) { _error = Errors.Report(ex); }
        finally { _busy = false; }
    }

    private async Task SendEmailAsync()
    {
        // Sending needs both a loaded draft and an open document.
        if (_email is not { } mail || _open is not { } doc) return;
        _busy = true; _emailError = null;
        try
        {
            if (Kind == DocumentKind.Quotes)
            {
                await Docs.SendQuoteEmailAsync(doc.Row.Id, mail);
                _sent = T.Format("Tilbud {0} er sendt til {1}.", doc.Row.Number, mail.To);
                // Only quotes refresh their sent-mail history after sending.
                _quoteMails = await SentLists.QuoteMailsAsync(doc.Row.Id);
            }
            else
            {
                await Docs.SendPurchaseOrderEmailAsync(doc.Row.Id, doc.Row.Number, mail);
                _sent = T.Format("Indkøbsordre {0} er sendt til {1}.", doc.Row.Number, mail.To);
            }
            // The draft is dropped only after a successful send, so a failed send keeps it for
            // another try.
            _email = null;
        }
        catch (Exception ex) when (ex is not OutOfMemoryException) { _emailError = Errors.Report(ex); }
        finally { _busy = false; }
    }

    private async Task OrderStepAsync(PurchaseOrderStep step)
    {
        // The pending confirmation is cleared first, so the prompt closes even when no document is
        // open or the step fails.
        _confirmStep = null;
        if (_open is not { } doc) return;
        _busy = true;
        var failure = await Docs.PurchaseOrderStepAsync(doc.Row.Id, step);
        _busy = false;
        if (failure is not null) { _error = failure; return; }
        await LoadAsync();
        await OpenAsync(doc.Row.Id);
    }

    private async Task OrderAsync()
    {
        // As with order steps, the order confirmation closes before the call is made, whatever the
        // outcome.
        _confirmOrder = false;
        if (_open is not { } doc) return;
        _busy = true;
        var failure = await Docs.OrderPurchaseOrderAsync(doc.Row.Id);
        _busy = false;
        if (failure is not null) { _error = failure; return; }
        await LoadAsync();
        await OpenAsync(doc.Row.Id);
    }

    /// <summary>
    /// The date is shown in local time as day-month-year with dashes, and a null date gives an
    /// empty string.
    /// </summary>
    private static string Day(DateTimeOffset? date) => date?.ToLocalTime().ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture) ?? "";

    private sealed record ToStockChoice(DocumentLine Line, DateTimeOffset Date, decimal Quantity);
}
