/*
 * Shows the list of invoices in a data grid, with its own columns, the quick filters saved for the
 * list, and optional narrowing to one customer, serial-numbered good or good. On start the columns
 * are built once, the saved quick filters are read, and a first load is made. Invoices are fetched
 * by search text and invoice states. The states come from the grid's state filter, or the defaults
 * when the grid has not reported one. When the grid reports a new state, the list is fetched again
 * only if the states or the search text differ from the last successful load. Loads overlap
 * safely: a counter lets only the newest load replace the shown rows, and operator names for the
 * rows are looked up and kept across loads.
 */
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The invoice list of Sapera's Financial module: the columns the user chose, the list's
/// quick filters saved in Sapera, and the grid's choices remembered per list.
/// </summary>
public class InvoiceGrid : ComponentBase
{
    /// <summary>
    /// Amount columns are formatted with this culture, so 1234.5 with "N2" shows as "1.234,50".
    /// </summary>
    private static readonly System.Globalization.CultureInfo Danish =
        System.Globalization.CultureInfo.GetCultureInfo("da-DK");

    /// <summary>
    /// Gives today's local date, which is passed along when the saved quick filters are converted.
    /// </summary>
    [Inject] private TimeProvider Time { get; set; } = default!;

    [Inject] private SaperaListStates ListStates { get; set; } = default!;

    [Inject] private SnapshotCatalog Catalog { get; set; } = default!;

    [Inject] private OrderEditing Editing { get; set; } = default!;

    [Inject] private Invoices InvoiceList { get; set; } = default!;

    [Inject] private UiErrors Errors { get; set; } = default!;

    [Inject] private Texts T { get; set; } = default!;

    // The grid's columns.
    private IReadOnlyList<GridColumn<InvoiceListItem>> _columns = [];

    /// <summary>
    /// The quick filters saved for this list. They stay empty if reading them fails.
    /// </summary>
    private IReadOnlyList<GridQuickFilter> _shared = [];

    /// <summary>
    /// The search text of the latest load. Reloads that come from grid changes reuse it.
    /// </summary>
    private string _search = "";

    // The display name of every operator of the orders, gotten once and kept.
    private readonly Dictionary<int, string> _userNames = [];

    /// <summary>An extra class for a line.</summary>
    [Parameter] public Func<InvoiceListItem, string?>? RowClass { get; set; }

    /// <summary>An element is chosen.</summary>
    [Parameter] public EventCallback<InvoiceListItem> OnRowClick { get; set; }

    /// <summary>An element is chosen twice.</summary>
    [Parameter] public EventCallback<InvoiceListItem> OnRowDoubleClick { get; set; }

    /// <summary>Putting the marked element in view when it changes or comes in view.</summary>
    [Parameter] public bool ScrollToMarked { get; set; }

    /// <summary>A checkbox at the start of every line.</summary>
    [Parameter] public bool Checkable { get; set; }

    /// <summary>What is checked.</summary>
    [Parameter] public EventCallback<IReadOnlyList<InvoiceListItem>> OnCheckedChanged { get; set; }

    /// <summary>
    /// Before the grid has rendered, no grid reference has been captured yet, and this finishes at
    /// once.
    /// </summary>
    public Task ClearCheckedAsync() => _dataGrid?.ClearCheckedAsync() ?? Task.CompletedTask;

    /// <summary>Only the lines of this customer.</summary>
    [Parameter] public int? CustomerId { get; set; }

    /// <summary>Only the lines of this serial numbered good.</summary>
    [Parameter] public int? ProductInstanceId { get; set; }

    /// <summary>Only the lines of this good.</summary>
    [Parameter] public int? ProductId { get; set; }

    /// <summary>
    /// Picks the related-list kind in a fixed order: customer first, then serial-numbered good,
    /// then good, and null when none is set. The same name is handed to the grid and used to read
    /// the saved list state.
    /// </summary>
    private string? ListName =>
        RelatedLists.Name(
            CustomerId is not null
                ? "actorCustomer"
                : ProductInstanceId is not null
                    ? "productInstance"
                    : ProductId is not null ? "product" : null,
            "FinancialInvoiceInvoiceScreen");

    /// <summary>What is shown, when it comes in.</summary>
    [Parameter] public EventCallback<IReadOnlyList<InvoiceListItem>> OnLoaded { get; set; }

    /// <summary>The invoices in the list.</summary>
    public IReadOnlyList<InvoiceListItem>? Listed => _invoices;

    /// <summary>
    /// Null until the first load ends, which shows the loading text. After any failed load it is an
    /// empty list.
    /// </summary>
    private IReadOnlyList<InvoiceListItem>? _invoices;
    /// <summary>
    /// Set by the reference capture in BuildRenderTree.
    /// </summary>
    private DataGrid<InvoiceListItem>? _dataGrid;
    /// <summary>
    /// The latest grid state the grid has reported; null until the first report.
    /// </summary>
    private GridState? _grid;
    /// <summary>
    /// The key of the last successful load. Failed loads leave it unchanged.
    /// </summary>
    private string? _loaded;
    /// <summary>
    /// Counts started loads so that a slower, older load cannot overwrite a newer one.
    /// </summary>
    private int _loads;

    /// <summary>
    /// Error text shown above the grid; cleared at the start of each load.
    /// </summary>
    private string? _error;

    protected override async Task OnInitializedAsync()
    {
        // Kept in a local so the state column's option, lookup and tone lambdas share the same
        // list.
        var states = Invoices.States;

        _columns =
        [
            new GridColumn<InvoiceListItem>
            {
                // These keys are also the names used in the grid state, and "InvoiceState" is read
                // back by States() and InitialGrid().
                Key = "InvoiceDate",
                SupportsEmpty = true,
                Caption = T["Fakturadato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.InvoiceDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.InvoiceDate,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "PaymentDueDate",
                SupportsEmpty = true,
                Caption = T["Forfaldsdato"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.DueDate?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.DueDate,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "Identifier",
                Caption = T["Fakturanr."],
                Text = it => it.Identifier,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "CustomerReference",
                Caption = T["Kundereference"],
                Text = it => it.CustomerReference ?? "",
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "Subject",
                Caption = T["Emne"],
                Text = it => it.Subject ?? "",
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "CustomerDisplayName",
                Caption = T["Kunde"],
                Text = it => it.CustomerName ?? "",
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "InvoiceState",
                Caption = T["Tilstand"],
                Filter = GridFilterKind.Options,
                Text = it => it.StateName,
                Options = states.Select(it => it.Name).ToList(),
                IsServerFiltered = true,
                OptionOfId = id => states.FirstOrDefault(it => it.State == id)?.Name,
                Status = it => new(Invoices.Tone(it.State), null),
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "RemainingAmount",
                Caption = T["Restbeløb"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.Remaining.ToString("N2", Danish),
                Number = it => it.Remaining,
                Sum = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "TotalAmount",
                Caption = T["Total"],
                Filter = GridFilterKind.NumberRange,
                SupportsExcludeZero = true,
                Text = it => it.Total.ToString("N2", Danish),
                Number = it => it.Total,
                Sum = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "TotalExcludeVat",
                Caption = T["Total ekskl. moms"],
                Filter = GridFilterKind.NumberRange,
                Text = it => it.TotalExVat.ToString("N2", Danish),
                Number = it => it.TotalExVat,
                Sum = true,
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "OrganizationalUnit",
                Caption = T["Org. enhed"],
                Text = it => it.OrganizationalUnitId is { } storeId ? Catalog.StoreName(storeId) ?? "" : "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "ProductInstance",
                Caption = T["Serienummervare"],
                Text = it => it.ProductInstance ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "CreatedBy",
                Caption = T["Oprettet af"],
                Text = it => it.OperatorUserId is { } userId ? _userNames.GetValueOrDefault(userId) ?? "" : "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "CreatedAt",
                SupportsEmpty = true,
                Caption = T["Oprettet"],
                Filter = GridFilterKind.DateRange,
                Text = it => it.CreatedAt?.ToLocalTime().ToString("dd-MM-yyyy") ?? "",
                Date = it => it.CreatedAt,
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "DeliveredBy",
                Caption = T["Leveret via"],
                Text = it => it.DeliveredBy ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "isPaymentBlocked",
                Caption = T["Betaling spærret"],
                Text = it => it.IsPaymentBlocked ? T["Ja"] : "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "accountingBookingError",
                Caption = T["Bogføringsfejl"],
                Text = it => it.BookingError ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "SalesOrder",
                Caption = T["Salgsordre"],
                Text = it => it.SalesOrders ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "SubscriptionHistoricRecord",
                Caption = T["Baseret på abonnement"],
                Text = it => it.IsBasedOnSubscription ? T["Ja"] : "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "EPayPaymentState",
                Caption = T["ePay betalingsstatus"],
                Text = it => it.EPayState ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "EPayPaymentCapturedByKind",
                Caption = T["ePay betaling indløst af"],
                Text = it => it.EPayCapturedBy ?? "",
                InitiallyHidden = true,
            },
            new GridColumn<InvoiceListItem>
            {
                Key = "EPayPaymentTransactionId",
                Caption = T["ePay betalingstransaktions-ID"],
                Text = it => it.EPayTransactionId?.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    ?? "",
                Number = it => it.EPayTransactionId,
                InitiallyHidden = true,
            },
        ];

        // The list's quick filters, as saved in Sapera.
        try
        {
            // If reading or converting the saved state throws, the error is only logged. The list
            // still loads, just without quick filters.
            _shared = (await ListStates.ForListAsync(ListName))
                .ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            Errors.Log(e);
        }

        // Runs after the columns exist, because the grid needs them as soon as rows arrive.
        await ReloadAsync(_search);
    }

    /// <summary>
    /// Fetches with the current state filter, then stores the rows and the load key, fills the
    /// operator names and raises OnLoaded. It does this only if no newer load has started
    /// meanwhile.
    /// </summary>
    public async Task ReloadAsync(string? search)
    {
        _search = search;
        _error = null;

        var key = Key();
        // For example, if load 1 is still waiting when load 2 starts, then load 1 finds 1 != 2 on
        // return and drops its result.
        var load = ++_loads;

        try
        {
            // The state filter is applied on the server through States(). The other column filters
            // act on the rows the grid receives.
            var next = await InvoiceList.ListAsync(
                _search, States(), CustomerId, ProductInstanceId,
                productId: ProductId);

            if (load != _loads)
                return;

            _invoices = next;
            _loaded = key;

            // Awaited before OnLoaded and the re-render, so the "Oprettet af" column already has
            // the names when the rows are first drawn.
            await LoadUserNamesAsync(_invoices);
        }
        catch (OfflineException)
        {
            // The offline case keeps the same stale-load check as the success path.
            if (load != _loads)
                return; // a newer load has already landed.
            _invoices = [];
            // Shown in place of the rows, and the list becomes empty.
            _error = T["Sapera kan ikke nås lige nu. Fakturaerne kræver forbindelse."];
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            _invoices = [];
            // The text returned by Errors.Report is what the user sees above the grid.
            _error = Errors.Report(e);
        }

        // Raised after a failure too, then with the empty list.
        await OnLoaded.InvokeAsync(_invoices);
        StateHasChanged();
    }

    /// <summary>
    /// Asks once for each distinct operator id in the rows that is not yet known. Names stay in
    /// _userNames across loads. An id whose lookup gives null is not stored, so it is asked for
    /// again on a later load.
    /// </summary>
    private async Task LoadUserNamesAsync(IReadOnlyList<InvoiceListItem> invoices)
    {
        foreach (var userId in invoices.Select(it => it.OperatorUserId).OfType<int>().Distinct()
                     .Where(it => !_userNames.ContainsKey(it)))
        {
            try
            {
                if (await Editing.UserNameAsync(userId) is { } name)
                    _userNames[userId] = name;
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // The first failure ends the loop, so the rest of the unknown ids are left for a
                // later load.
                Errors.Log(e);
                return;
            }
        }
    }

    /// <summary>What the grid starts with before a choice is remembered: the default invoice states.</summary>
    private static GridState InitialGrid() => new()
    {
        Filters = new()
        {
            ["InvoiceState"] = new()
            {
                Options = Invoices.States
                    .Where(it => Invoices.DefaultStates.Contains(it.State)).Select(it => it.Name).ToList(),
            },
        },
    };

    /// <summary>Which states the list is asked for: those chosen in the grid, else the default ones.</summary>
    private IReadOnlyList<int> States()
    {
        // Options are matched to states by display name. A filter present with no options gives an
        // empty list of states, not the defaults.
        var names = _grid?.Filters.GetValueOrDefault("InvoiceState")?.Options;

        return names is null
            ? Invoices.DefaultStates
            : Invoices.States.Where(it => names.Contains(it.Name)).Select(it => it.State).ToList();
    }

    /// <summary>
    /// Joins the state ids and the search text, for example states 1 and 2 with search "abc" give
    /// "1,2|abc". Two grid states with the same key need no new fetch.
    /// </summary>
    private string Key() => string.Join(',', States()) + "|" + _search;

    /// <summary>
    /// Every grid state report arrives here, including sorting or column changes. Only a change to
    /// the states or the search leads to a fetch.
    /// </summary>
    private async Task GridChangedAsync(GridState state)
    {
        _grid = state;

        // Because _loaded only changes on success, any grid change after a failed load fetches
        // again.
        if (Key() == _loaded) return;

        await ReloadAsync(_search);
    }

    /// <summary>
    /// Sequence numbers are fixed per position and must stay unique and unchanged, because the
    /// renderer diffs by them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The error is rendered above whatever follows, so after a failure it appears with the
        // empty grid and the "Ingen fakturaer." text.
        if (_error is not null)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "pos-error");
            builder.AddContent(2, _error);
            builder.CloseElement();
        }

        if (_invoices is null)
        {
            builder.OpenElement(3, "p");
            builder.AddAttribute(4, "class", "pos-muted");
            builder.AddContent(5, T["Henter fakturaer …"]);
            builder.CloseElement();
            // Until the first load ends, only the loading text is drawn and no grid exists.
            return;
        }

        builder.OpenComponent<DataGrid<InvoiceListItem>>(6);
        builder.AddComponentParameter(7, "Name", ListName);
        builder.AddComponentParameter(8, "Columns", _columns);
        builder.AddComponentParameter(9, "Rows", _invoices);
        builder.AddComponentParameter(10, "SharedQuickFilters", _shared);
        builder.AddComponentParameter(11, "SavesToSapera", true);
        // Built anew on each render from the default states. This matches what States() returns
        // before the grid has reported a state, so the first fetch and the grid's first filter
        // agree.
        builder.AddComponentParameter(12, "Initial", InitialGrid());
        // Worked example: 299 rows pass true and 300 rows pass false.
        builder.AddComponentParameter(13, "IsComplete", _invoices.Count < 300);
        builder.AddComponentParameter(14, "OnStateChanged",
            EventCallback.Factory.Create<GridState>(this, GridChangedAsync));
        builder.AddComponentParameter(15, "RowClass", RowClass);
        builder.AddComponentParameter(16, "OnRowClick",
            EventCallback.Factory.Create<InvoiceListItem>(this, OnRowClick));
        builder.AddComponentParameter(17, "OnRowDoubleClick",
            EventCallback.Factory.Create<InvoiceListItem>(this, OnRowDoubleClick));
        builder.AddComponentParameter(18, "ScrollToMarked", ScrollToMarked);
        builder.AddComponentParameter(19, "Checkable", Checkable);
        builder.AddComponentParameter(20, "OnCheckedChanged",
            EventCallback.Factory.Create<IReadOnlyList<InvoiceListItem>>(this, OnCheckedChanged));
        // The grid is captured so that ClearCheckedAsync can reach it.
        builder.AddComponentReferenceCapture(21, grid => _dataGrid = (DataGrid<InvoiceListItem>)grid);
        builder.CloseComponent();

        // Drawn under the grid as well, whether the list is empty after a load or after a failure.
        if (_invoices.Count == 0)
        {
            builder.OpenElement(22, "p");
            builder.AddAttribute(23, "class", "pos-muted");
            builder.AddContent(24, T["Ingen fakturaer."]);
            builder.CloseElement();
        }
    }
}
