using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Register page with two tabs: inventory-count claims (_rows) and sales-order claims (_orderRows).
/// Each list is null until its first load finishes, and the page shows a loading line while it is
/// null.
/// </summary>
public class InventoryClaimsPage : ComponentBase
{
    private IReadOnlyList<InventoryClaimRow>? _rows;

    private bool _orders;
    /// <summary>
    /// Quantities are formatted with Danish rules regardless of the UI culture, so 2.5 shows as
    /// "2,5" and a whole 3 shows as "3" under the "0.##" pattern.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Danish =
        System.Globalization.CultureInfo.GetCultureInfo("da-DK");
    private IReadOnlyList<OrderClaimRow>? _orderRows;
    private DataGrid<OrderClaimRow>? _orderGrid;
    private bool _busy;
    private string? _message;

    /// <summary>
    /// The claim that is being matched against a purchase invoice line.
    /// </summary>
    private OrderClaimRow? _matching;
    private IReadOnlyDictionary<int, IReadOnlyList<ClaimMatchCandidate>>? _candidates;
    /// <summary>
    /// Set when the back office answers a match with the supplier mismatch question. It keeps the
    /// claim and line so that "Ja" can retry the same match with overwriteSupplier true.
    /// </summary>
    private (OrderClaimRow Claim, ClaimMatchCandidate Line)? _askSupplier;
    private bool _pickSupplier;
    private string? _error;
    private string _search = "";
    /// <summary>
    /// Mirrors the grid's checked rows through OnCheckedChanged. It is reset to empty by hand after
    /// each bulk action, because clearing the grid alone only updates it through that callback.
    /// </summary>
    private IReadOnlyList<OrderClaimRow> _ticked = [];
    private IReadOnlyList<GridColumn<OrderClaimRow>> _orderColumns = [];
    private IReadOnlyList<GridQuickFilter> _orderShared = [];

    [Inject] private TimeProvider Time { get; set; } = default!;
    [Inject] private SaperaListStates ListStates { get; set; } = default!;
    [Inject] private OrderClaims OrderClaimList { get; set; } = default!;
    [Inject] private InventoryClaims Claims { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    /// <summary>An order row has been clicked; carries the id of its sales order.</summary>
    [Parameter] public EventCallback<int> OnOpenOrder { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "pos-page inventory-claims-page");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pos-page-head");
        builder.OpenElement(4, "h2");
        builder.AddContent(5, T["Reklamationer"]);
        builder.CloseElement();
        builder.AddMarkupContent(6, "\n\t\t");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pos-tabs claims-tabs");
        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "class", "pos-tab claims-register-tab " + (!_orders ? "pos-tab-on" : ""));
        builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowAsync(false)));
        builder.AddContent(12, T["Kassen"]);
        builder.CloseElement();
        builder.AddMarkupContent(13, "\n\t\t\t");
        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "class", "pos-tab claims-orders-tab " + (_orders ? "pos-tab-on" : ""));
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowAsync(true)));
        builder.AddContent(17, T["Salgsordrer"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(18, "\n\t\t");
        builder.OpenElement(19, "form");
        builder.AddAttribute(20, "class", "pos-line-edit");
        builder.AddAttribute(21, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LoadAsync));
        builder.OpenElement(22, "input");
        builder.AddAttribute(23, "class", "pos-field pos-search-input pos-products-query");
        builder.AddAttribute(24, "data-hotkey", "Alt+S");
        builder.AddAttribute(25, "placeholder", T["Søg i årsagen"]);
        builder.AddAttribute(26, "autocomplete", "off");
        builder.AddAttribute(27, "data-scan", "field");
        builder.AddAttribute(28, "value", BindConverter.FormatValue(_search));
        builder.AddAttribute(29, "onchange", EventCallback.Factory.CreateBinder(this, value => { _search = value; }, _search));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(30, "\n\t\t");
        builder.OpenElement(31, "button");
        builder.AddAttribute(32, "class", "pos-secondary pos-icon-button");
        builder.AddAttribute(33, "data-hotkey", "F5");
        builder.AddAttribute(34, "title", T["Opdatér"]);
        builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
        builder.OpenComponent<Icon>(36);
        builder.AddComponentParameter(37, "Name", "refresh");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // The supplier question is rendered above the tab content, so it stays visible on either
        // tab until answered or dismissed. "Nej" only drops the question and leaves the claim
        // unmatched.
        if (_askSupplier is { } ask)
        {
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "pos-card-section claims-supplier-question");
            builder.OpenElement(40, "span");
            builder.AddContent(41, T[OrderClaims.SupplierMismatchQuestion]);
            builder.CloseElement();
            builder.AddMarkupContent(42, "\n\t\t\t");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "pos-actions");
            builder.OpenElement(45, "button");
            builder.AddAttribute(46, "class", "pos-secondary");
            builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _askSupplier = null; }));
            builder.AddContent(48, T["Nej"]);
            builder.CloseElement();
            builder.AddMarkupContent(49, "\n\t\t\t\t");
            builder.OpenElement(50, "button");
            builder.AddAttribute(51, "class", "pos-primary claims-supplier-yes");
            builder.AddAttribute(52, "disabled", _busy);
            builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MatchAsync(ask.Claim, ask.Line, true)));
            builder.AddContent(54, T["Ja"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        if (_error is not null)
        {
            builder.OpenElement(55, "p");
            builder.AddAttribute(56, "class", "pos-error");
            builder.AddContent(57, _error);
            builder.CloseElement();
        }

        if (_orders)
        {
            if (_orderRows is null)
            {
                builder.OpenElement(58, "p");
                builder.AddAttribute(59, "class", "pos-muted");
                builder.AddContent(60, T["Henter reklamationer …"]);
                builder.CloseElement();
            }
            else
            {
                if (_ticked.Count > 0)
                {
                    builder.OpenElement(61, "div");
                    builder.AddAttribute(62, "class", "pos-card-actions claims-bulk");
                    builder.OpenElement(63, "strong");
                    builder.AddAttribute(64, "class", "claims-bulk-count");
                    builder.AddContent(65, T.Format("{0} valgt", _ticked.Count));
                    builder.CloseElement();
                    builder.AddMarkupContent(66, "\n\t\t\t\t\t");
                    builder.OpenElement(67, "button");
                    builder.AddAttribute(68, "class", "pos-secondary claims-bulk-close");
                    builder.AddAttribute(69, "disabled", _busy || !_ticked.Any(static it => it.CanClose));
                    builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTickedOpenAsync(false)));
                    builder.AddContent(71, T["Luk reklamation"]);
                    builder.CloseElement();
                    builder.AddMarkupContent(72, "\n\t\t\t\t\t");
                    builder.OpenElement(73, "button");
                    builder.AddAttribute(74, "class", "pos-secondary claims-bulk-reopen");
                    builder.AddAttribute(75, "disabled", _busy || !_ticked.Any(static it => it.CanReopen));
                    builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetTickedOpenAsync(true)));
                    builder.AddContent(77, T["Genåbn reklamation"]);
                    builder.CloseElement();
                    builder.AddMarkupContent(78, "\n\t\t\t\t\t");
                    builder.OpenElement(79, "button");
                    builder.AddAttribute(80, "class", "pos-secondary claims-bulk-supplier");
                    builder.AddAttribute(81, "disabled", _busy || !_ticked.Any(static it => !it.IsDeleted));
                    builder.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _pickSupplier = true; }));
                    builder.AddContent(83, T["Skift leverandør"]);
                    builder.CloseElement();
                    builder.AddMarkupContent(84, "\n\t\t\t\t\t");
                    builder.OpenElement(85, "button");
                    builder.AddAttribute(86, "class", "pos-secondary claims-bulk-match");
                    // Matching is only possible when exactly one claim is ticked and that claim
                    // can match. The same list pattern guards StartMatchAsync, so the button state
                    // and the method agree.
                    builder.AddAttribute(87, "disabled", _busy || _ticked is not [{ CanMatch: true }]);
                    builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartMatchAsync));
                    builder.AddContent(89, T["Match købsfaktura"]);
                    builder.CloseElement();
                    builder.AddMarkupContent(90, "\n\t\t\t\t\t");
                    builder.OpenElement(91, "button");
                    builder.AddAttribute(92, "class", "pos-secondary claims-bulk-clear");
                    builder.AddAttribute(93, "disabled", _busy);
                    // The null-forgiving operator relies on the grid having been rendered: this
                    // bar only appears on the orders tab once _orderRows is set, and the grid is
                    // rendered there too.
                    builder.AddAttribute(94, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _orderGrid!.ClearCheckedAsync()));
                    builder.AddContent(95, T["Fjern markering"]);
                    builder.CloseElement();
                    builder.CloseElement();
                }

                if (_matching is { } matching)
                {
                    builder.OpenElement(96, "div");
                    builder.AddAttribute(97, "class", "pos-card-section claims-match-lines");
                    if (_candidates is null)
                    {
                        builder.OpenElement(98, "p");
                        builder.AddAttribute(99, "class", "pos-muted");
                        builder.AddContent(100, T["Henter …"]);
                        builder.CloseElement();
                    }
                    else
                    {
                        // The candidates are keyed by claim id. A missing key and an empty list
                        // both produce the "no invoice" notice.
                        var lines = _candidates.GetValueOrDefault(matching.Id);
                        if (lines is not { Count: > 0 })
                        {
                            builder.OpenElement(101, "p");
                            builder.AddAttribute(102, "class", "pos-muted");
                            builder.AddContent(103, T["Ingen købsfaktura har en kreditlinje med produktet."]);
                            builder.CloseElement();
                        }
                        else
                        {
                            foreach (var line in lines)
                            {
                                builder.OpenElement(104, "button");
                                builder.AddAttribute(105, "class", "pos-notification-order claims-match-line");
                                // A line that needs splitting cannot be matched here and stays
                                // disabled. Its text tells staff to match it in Sapera instead.
                                builder.AddAttribute(106, "disabled", line.NeedsSplit || _busy);
                                builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MatchAsync(matching, line)));
                                builder.OpenElement(108, "span");
                                builder.AddContent(109, T.Format("Købsfaktura {0}", line.Invoice));
                                builder.CloseElement();
                                builder.AddMarkupContent(110, "\n\t\t\t\t\t\t\t\t");
                                builder.OpenElement(111, "span");
                                builder.AddContent(112, line.Name);
                                builder.CloseElement();
                                builder.AddMarkupContent(113, "\n\t\t\t\t\t\t\t\t");
                                builder.OpenElement(114, "span");
                                builder.AddAttribute(115, "class", "pos-muted");
                                builder.AddContent(116, line.NeedsSplit
                                    ? T["Linjen skal deles - match i Sapera"]
                                    : T.Format("{0} af {1} stk.", line.Quantity.ToString("0.##", Danish), line.Left.ToString("0.##", Danish)));
                                builder.CloseElement();
                                builder.CloseElement();
                            }
                        }
                    }
                    builder.OpenElement(117, "button");
                    builder.AddAttribute(118, "class", "pos-secondary");
                    // Cancel only hides the panel. Any candidates already fetched are left in
                    // place and are replaced on the next StartMatchAsync.
                    builder.AddAttribute(119, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _matching = null; }));
                    builder.AddContent(120, T["Annullér"]);
                    builder.CloseElement();
                    builder.CloseElement();
                }

                if (_message is not null)
                {
                    builder.OpenElement(121, "p");
                    builder.AddAttribute(122, "class", "pos-hint claims-message");
                    builder.AddContent(123, _message);
                    builder.CloseElement();
                }

                builder.OpenComponent<DataGrid<OrderClaimRow>>(124);
                builder.AddComponentParameter(125, "Name", "SalesOrderClaimsList");
                builder.AddComponentParameter(126, "Columns", _orderColumns);
                builder.AddComponentParameter(127, "Rows", _orderRows);
                builder.AddComponentParameter(128, "SharedQuickFilters", _orderShared);
                // The back office appears to return at most 300 rows, so a count of 300 or more is
                // treated as a possibly truncated list. For example, 299 rows is complete, while
                // 300 tells the grid more may exist.
                builder.AddComponentParameter(129, "IsComplete", _orderRows.Count < 300);
                builder.AddComponentParameter(130, "RowClass", new Func<OrderClaimRow, string>(_ => "order-claim-row"));
                builder.AddComponentParameter(131, "Checkable", true);
                builder.AddComponentParameter(132, "OnCheckedChanged",
                    EventCallback.Factory.Create<IReadOnlyList<OrderClaimRow>>(this, it => { _ticked = it; }));
                builder.AddComponentParameter(133, "OnRowClick",
                    EventCallback.Factory.Create<OrderClaimRow>(this, it => OnOpenOrder.InvokeAsync(it.SalesOrderId)));
                // Captures the grid so that bulk actions can clear its ticks after they run.
                builder.AddComponentReferenceCapture(134, value => _orderGrid = (DataGrid<OrderClaimRow>)value);
                builder.CloseComponent();
            }
        }
        else if (_rows is null)
        {
            builder.OpenElement(135, "p");
            builder.AddAttribute(136, "class", "pos-muted");
            builder.AddContent(137, T["Henter reklamationer …"]);
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<InventoryClaimGrid>(138);
            builder.AddComponentParameter(139, "Rows", _rows);
            builder.AddComponentParameter(140, "IsComplete", _rows.Count < 300);
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The picker is rendered outside the section. It closes through OnClose, or by
        // SetTickedSupplierAsync resetting _pickSupplier.
        if (_pickSupplier)
        {
            builder.OpenComponent<SupplierPicker>(141);
            builder.AddComponentParameter(142, "OnPick", EventCallback.Factory.Create<CustomerListItem>(this, SetTickedSupplierAsync));
            builder.AddComponentParameter(143, "OnClose", EventCallback.Factory.Create(this, () => { _pickSupplier = false; }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Start the match on the ticked claim. Needs exactly one claim that can still be matched.
    /// </summary>
    private async Task StartMatchAsync()
    {
        // A second guard, because the button's disabled state can be stale by the time the click
        // is handled.
        if (_ticked is not [{ CanMatch: true } claim])
        {
            return;
        }
        _matching = claim;
        // Clearing the candidates first makes the panel show "Henter …" rather than lines from a
        // previously matched claim.
        _candidates = null;
        _error = null;
        _message = null;
        try
        {
            _candidates = await OrderClaimList.MatchCandidatesAsync(claim.SalesOrderId, [claim]);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex, nameof(StartMatchAsync));
            // On failure the panel is closed, so it does not sit in a loading state forever.
            _matching = null;
        }
    }

    /// <summary>
    /// Match the claim to the chosen purchase invoice line. On success the list is reloaded; on
    /// a supplier mismatch the register asks before overwriting the supplier.
    /// </summary>
    private async Task MatchAsync(OrderClaimRow claim, ClaimMatchCandidate line, bool overwriteSupplier = false)
    {
        _busy = true;
        _error = null;
        _message = null;
        _askSupplier = null;
        try
        {
            var failure = await OrderClaimList.MatchAsync(claim.Id, line, overwriteSupplier);
            // The mismatch is signalled by a sentinel string compared by value, not by an
            // exception. Any other non-null string is an error message shown as is.
            if (failure == OrderClaims.SupplierMismatchQuestion)
            {
                _askSupplier = (claim, line);
                // This return leaves _matching set, so the candidate panel stays open behind the
                // question. The finally block still clears _busy.
                return;
            }
            if (failure is not null)
            {
                _error = failure;
                return;
            }
            _matching = null;
            _message = T.Format("Reklamationen er matchet til købsfaktura {0}.", line.Invoice);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex, nameof(MatchAsync));
        }
        finally
        {
            _busy = false;
        }
        // Only a successful match nulls _matching. Errors and the supplier question skip the
        // reload and keep the user's ticks and panel.
        if (_matching is null)
        {
            if (_orderGrid is not null)
            {
                await _orderGrid.ClearCheckedAsync();
            }
            _ticked = [];
            await LoadAsync();
        }
    }

    /// <summary>
    /// Set the supplier on the ticked claims that are not deleted.
    /// </summary>
    /// <param name="supplier">The supplier the claims go to.</param>
    private async Task SetTickedSupplierAsync(CustomerListItem supplier)
    {
        _pickSupplier = false;
        _busy = true;
        _error = null;
        _message = null;
        try
        {
            // The list is copied first so that the count in the message equals the number of calls
            // made. Deleted claims are skipped, which matches how the button is enabled.
            var claims = _ticked.Where(static it => !it.IsDeleted).ToList();
            foreach (var it in claims)
            {
                // Calls are made one at a time. An exception stops the loop, and earlier claims
                // keep their new supplier. The reload below still runs, so the list shows the
                // partial result.
                await OrderClaimList.SetSupplierAsync(it.Id, supplier.Id);
            }
            _message = T.Format("{0} reklamationer går nu til {1}.", claims.Count, supplier.Name);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex, nameof(SetTickedSupplierAsync));
        }
        finally
        {
            _busy = false;
        }
        // Ticks are cleared and the list reloaded even after an error, so the grid reflects
        // whatever changes the server did apply.
        if (_orderGrid is not null)
        {
            await _orderGrid.ClearCheckedAsync();
        }
        _ticked = [];
        await LoadAsync();
    }

    private async Task SetTickedOpenAsync(bool open)
    {
        _busy = true;
        _error = null;
        _message = null;
        var done = 0;
        var refused = new List<string>();
        try
        {
            // Only claims eligible for the chosen direction are sent, so for example ticked closed
            // claims are ignored by Close.
            foreach (var it in _ticked.Where(it => open ? it.CanReopen : it.CanClose))
            {
                var failure = await OrderClaimList.SetOpenAsync(it.Id, open);
                if (failure is not null)
                {
                    // A refusal from the back office is recorded per sales order, and the loop
                    // carries on with the rest. Only an exception stops the loop.
                    refused.Add(it.SalesOrder + ": " + failure);
                    continue;
                }
                done++;
            }
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex, nameof(SetTickedOpenAsync));
        }
        finally
        {
            _busy = false;
        }
        // The message is always built, even after an exception, with the count of claims that
        // succeeded before it. Refusals are appended, so it might read "2 reklamationer lukket.
        // SO1: reason".
        _message = string.Join(
            " ",
            [open ? T.Format("{0} reklamationer genåbnet.", done) : T.Format("{0} reklamationer lukket.", done), .. refused]);
        if (_orderGrid is not null)
        {
            await _orderGrid.ClearCheckedAsync();
        }
        _ticked = [];
        await LoadAsync();
    }

    /// <summary>
    /// Switch to claims on a sales order, loading them on the first visit.
    /// </summary>
    /// <param name="orders">True for the order claims, false for the inventory count.</param>
    private async Task ShowAsync(bool orders)
    {
        _orders = orders;
        // Switching tabs only loads on the first visit to the orders tab. Returning to the
        // register tab keeps its existing rows, and F5 or search refreshes the active tab.
        if (orders && _orderRows is null)
        {
            await LoadAsync();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // The register lists the claims of sales orders too.
        _orderColumns =
        [
            new GridColumn<OrderClaimRow> { Key = "CreatedAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange,
                Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm"), Date = it => it.CreatedAt },
            new GridColumn<OrderClaimRow> { Key = "SalesOrder", Caption = T["Salgsordre"], Text = it => it.SalesOrder ?? "" },
            new GridColumn<OrderClaimRow> { Key = "Customer", Caption = T["Kunde"], Text = it => it.Customer ?? "" },
            new GridColumn<OrderClaimRow> { Key = "Item", Caption = T["Produkt"], Text = it => it.Item },
            new GridColumn<OrderClaimRow> { Key = "Quantity", Caption = T["Antal"], Filter = GridFilterKind.NumberRange,
                Text = it => it.Quantity.ToString("0.##", Danish), Number = it => it.Quantity, Sum = true },
            new GridColumn<OrderClaimRow> { Key = "State", Caption = T["Status"], Filter = GridFilterKind.Options,
                Text = it => it.StateName, Options = [T["Åben"], T["Lukket"], T["Slettet"]],
                Status = it => new StatusMark(it.IsOpen ? "warn" : "neutral") },
            new GridColumn<OrderClaimRow> { Key = "Supplier", Caption = T["Leverandør"], Filter = GridFilterKind.Options,
                Text = it => it.Supplier ?? "" },
            new GridColumn<OrderClaimRow> { Key = "PurchaseInvoice", Caption = T["Købsfaktura"], Text = it => it.PurchaseInvoice ?? "" },
            new GridColumn<OrderClaimRow> { Key = "ClosedAt", Caption = T["Lukket"], Filter = GridFilterKind.DateRange,
                Text = it => it.ClosedAt?.ToLocalTime().ToString("dd-MM-yyyy") ?? "", Date = it => it.ClosedAt, InitiallyHidden = true },
            new GridColumn<OrderClaimRow> { Key = "BookingState", Caption = T["Bogføring"],
                Filter = GridFilterKind.Options, Text = it => it.BookingName ?? "" },
        ];
        try
        {
            // Saved list states become quick filters relative to today's local date. A failure
            // here is only logged, so the page still loads without shared filters.
            _orderShared = (await ListStates.ForListAsync("SalesOrderClaimsList")).ToQuickFilters(_orderColumns, Time.GetLocalNow().Date);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            Errors.Log(ex, nameof(OnInitializedAsync));
        }
        // _orders is false at start-up, so only the register list is loaded here.
        await LoadAsync();
    }

    private async Task LoadAsync()
    {
        _error = null;
        try
        {
            // Only the active tab is loaded. The other tab keeps its old rows until it is shown
            // and refreshed.
            if (_orders)
            {
                _orderRows = await OrderClaimList.PageAsync(_search);
                return;
            }
            _rows = await Claims.ListAsync(_search);
        }
        catch (OfflineException)
        {
            // On failure, both lists are set to empty only if they are still null. This replaces
            // the loading text with empty grids and keeps rows that were already loaded.
            _rows ??= [];
            _orderRows ??= [];
            _error = T["Sapera kan ikke nås lige nu. Reklamationerne kræver forbindelse."];
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _rows ??= [];
            _orderRows ??= [];
            _error = Errors.Report(ex, nameof(LoadAsync));
        }
    }
}
