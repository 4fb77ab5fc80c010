using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;


namespace Qualara.PointOfSale.OfflinePos.App.Components;

public partial class ProductGrid : ComponentBase, IDisposable
{
    /// <summary>
    /// The most rows the grid is ever handed at a time.
    /// </summary>
    private const int ListLimit = 500;


    // null until OnInitializedAsync has built them.
    private IReadOnlyList<GridColumn<ProductHit>> _columns;
    private IReadOnlyList<ProductHit> _hits = [];
    private IReadOnlyList<GridQuickFilter> _shared = [];
    private IReadOnlyDictionary<int, ProductTableExtras> _extras = new Dictionary<int, ProductTableExtras>();

    private string _query = "";

    // True while a search is actually running.
    private bool _searching;

    // The text of the last search that was carried out. "no hits" is only said
    // about this, so it never flashes up while nothing has been searched yet,
    // and - the point - never when the user has simply not filled in enough
    // letters to search.
    private string _searchedFor;

    // Numbers are shown in Danish notation.
    private static readonly System.Globalization.CultureInfo Danish =
        System.Globalization.CultureInfo.GetCultureInfo("da-DK");

    private IReadOnlyDictionary<int, SoldCounts> _sold = new Dictionary<int, SoldCounts>();

    /// <summary>
    /// One of the seven sold-count columns, which only the register can fill.
    /// </summary>
    private GridColumn<ProductHit> SoldColumn(
        string key, string caption, Func<SoldCounts, decimal> count) =>
        new()
        {
            Key = key,
            Caption = T[caption],
            Filter = GridFilterKind.NumberRange,
            InitiallyHidden = true,
            Text = it => Sold(it, count)?.ToString("0.##", Danish) ?? "",
            Number = it => Sold(it, count),
        };

    /// <summary>
    /// Null, not zero, when the register gave no counts for the product, so the cell stays empty
    /// instead of showing 0.
    /// </summary>
    private decimal? Sold(ProductHit hit, Func<SoldCounts, decimal> count) =>
        _sold.GetValueOrDefault(hit.ProductId) is { } it ? count(it) : null;

    /// <summary>
    /// The table extras loaded for a row, or null when there are none.
    /// </summary>
    public ProductTableExtras? Extras(ProductHit hit) =>
        _extras.GetValueOrDefault(hit.ProductId);

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (_searching)
        {
            __builder.OpenElement(0, "p");
            __builder.AddAttribute(1, "class", "pos-muted");
            __builder.AddContent(2, T["Søger …"]);
            __builder.CloseElement();

        }
        else if (_hits.Count == 0 && _searchedFor is { } query)
        {
            __builder.OpenElement(3, "p");
            __builder.AddAttribute(4, "class", "pos-muted");
            __builder.AddContent(5, T.Format("Ingen produkter matcher \"{0}\".", query));
            __builder.CloseElement();
        }
        // _columns is built in OnInitializedAsync; the first render can come before that, so the
        // grid waits for it.
        if (_columns != null)
        {
            __builder.OpenComponent<DataGrid<ProductHit>>(6);
            __builder.AddComponentParameter(7, "Name", "ProductList");
            __builder.AddComponentParameter(8, "Columns", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<GridColumn<ProductHit>>>(_columns));
            __builder.AddComponentParameter(9, "Rows", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<ProductHit>>(_hits));
            __builder.AddComponentParameter(10, "SharedQuickFilters", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IReadOnlyList<GridQuickFilter>>(_shared));
            __builder.AddComponentParameter(11, "SavesToSapera", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
            // Reaching ListLimit rows means the catalog was cut off, so the grid is told its rows
            // may not be all there are.
            __builder.AddComponentParameter(12, "IsComplete", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(_hits.Count < ListLimit));
            __builder.AddComponentParameter(13, "Initial", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<GridState>(InitialGrid()));
            __builder.AddComponentParameter(14, "OnStateChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<GridState>>(EventCallback.Factory.Create<GridState>(this, GridChangedAsync)));
            __builder.AddComponentParameter(15, "OnColumnsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<GridState>>(EventCallback.Factory.Create<GridState>(this, ColumnsChangedAsync)));
            __builder.AddComponentParameter(16, "RowClass", RowClass);
            __builder.AddComponentParameter(17, "OnRowClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<ProductHit>>(EventCallback.Factory.Create(this, OnRowClick)));
            __builder.AddComponentParameter(18, "OnRowDoubleClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<ProductHit>>(EventCallback.Factory.Create(this, OnRowDoubleClick)));
            __builder.AddComponentParameter(19, "Checkable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Checkable));
            __builder.AddComponentParameter(20, "OnCheckedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<IReadOnlyList<ProductHit>>>(EventCallback.Factory.Create(this, OnCheckedChanged)));
            __builder.CloseComponent();
        }
        // Example: a browse capped at 500 that returns 500 rows shows this hint; 499 rows do not.
        if (_hits.Count >= ListLimit)
        {
            __builder.OpenElement(21, "p");
            __builder.AddAttribute(22, "class", "pos-hint");
            __builder.AddContent(23, T.Format("Viser de første {0} — søg for at finde flere.", ListLimit));
            __builder.CloseElement();
        }
    }

    [Parameter]
    public Func<ProductHit, string> RowClass { get; set; }

    [Parameter]
    public EventCallback<ProductHit> OnRowClick { get; set; }

    [Parameter]
    public EventCallback<ProductHit> OnRowDoubleClick { get; set; }

    /// <summary>
    /// Gives the grid a leading column of checkboxes and
    /// reports the rows that are ticked through <see cref="OnCheckedChanged"/>.
    /// Off by default, so an ordinary list keeps its full width and is not
    /// cluttered with a column that serves no purpose there.
    /// </summary>
    [Parameter]
    public bool Checkable { get; set; }

    [Parameter]
    public EventCallback<IReadOnlyList<ProductHit>> OnCheckedChanged { get; set; }

    /// <summary>
    /// Rows to start with instead of browsing the catalog. When given, a change
    /// of the enabled filter does not search again.
    /// </summary>
    [Parameter]
    public IReadOnlyList<ProductHit> Initial { get; set; }


    #region Online access

    [Inject]
    private ProductSoldCounts SoldCountList { get; set; }

    [Inject]
    private RegisterAccess Access { get; set; }

    [Inject]
    private TimeProvider Time { get; set; }

    [Inject]
    private SaperaListStates ListStates { get; set; }

    [Inject]
    private SnapshotCatalog Catalog { get; set; }

    [Inject]
    private UiErrors Errors { get; set; }

    [Inject]
    private Texts T { get; set; }

    /// <summary>
    /// The same keys as the SoldColumn entries in CreateColumns; ShowsSoldCounts checks
    /// these, so they have to stay in step.
    /// </summary>
    private static readonly string[] SoldCountKeys =
    [
        "CurrentYearSoldCount",
        "PreviousYearSoldCount",
        "YearBeforePreviousSoldCount",
        "Last3MonthsSoldCount",
        "Last6MonthsSoldCount",
        "Last30DaysSoldCount",
        "LifetimeSoldCount"
    ];

    private GridState _grid;

    // The IsEnabled choice last seen; the grid changes its state object in place, so the previous
    // choice cannot be read back from _grid.
    private bool? _enabled = true;

    /// <summary>Whether one of the sold-count columns is shown.</summary>
    private bool ShowsSoldCounts => _grid is not null && _grid.Columns.Any(SoldCountKeys.Contains);

    private async Task GridChangedAsync(GridState state)
    {
        var enabled = _enabled;
        var shown = ShowsSoldCounts;
        _grid = state;
        _enabled = Enabled();

        // The IsEnabled choice now is compared with the one last seen; that filter is
        // server-filtered, so on a change the rows have to be fetched again.
        bool same = _enabled == enabled;
        // With Initial rows the list is not the catalog's, so a filter change leaves the given
        // rows alone.
        if (!same && Initial is null)
        {
            // One or two letters are no search, so the catalog is browsed again under the new filter.
            if (_query.Trim().Length is > 0 and < 3)
            {
                Show(Catalog.Browse(ListLimit, _enabled));
            }
            else
            {
                await SearchAsync(_query);
            }
            return;
        }

        // Counts are fetched only when the sold columns have just become visible, not on every
        // grid change while they already are.
        if (ShowsSoldCounts && !shown)
        {
            await LoadSoldCountsAsync();
        }
    }

    // When the columns change, the sold counts are loaded unless they already are.
    private Task ColumnsChangedAsync(GridState state)
    {
        _grid = state;
        // An empty _sold means nothing has been loaded for the current rows yet; Show clears it,
        // so new rows get fresh counts.
        return _sold.Count == 0 ? LoadSoldCountsAsync() : Task.CompletedTask;
    }

    /// <summary>
    /// Before the grid reports its state the list behaves as filtered to enabled products, matching
    /// InitialGrid. A filter with no choice gives null.
    /// </summary>
    private bool? Enabled() =>
        _grid is null
            ? true
            : _grid.Filters.GetValueOrDefault("IsEnabled")?.Yes;

    // The grid starts filtered to enabled products.

    private static GridState InitialGrid() =>
        new()
        {
            Filters = new Dictionary<string, GridFilter>
            {
                ["IsEnabled"] = new() { Yes = true },
            },
        };


    // The minimum and maximum quantity and the sold counts start hidden.
    private IReadOnlyList<GridColumn<ProductHit>> CreateColumns(IReadOnlyList<ProductAttributeInfo> attributes) =>
    [
        new GridColumn<ProductHit>
        {
            // The column keys are also the names that grid state and saved filters use, e.g.
            // "IsEnabled" in InitialGrid and Enabled().
            Key = "ProductIdentifier", Caption = T["Nummer"], Filter = GridFilterKind.Text,
            Text = it => it.Identifier ?? "",
        },
        new GridColumn<ProductHit>
        {
            Key = "ProductDisplayName", Caption = T["Navn"], Filter = GridFilterKind.Text,
            Text = it => it.VariantName is { } variant ? $"{it.Name} · {variant}" : it.Name,
        },
        new GridColumn<ProductHit>
        {
            Key = "CategoryDisplayName", Caption = T["Produktkategori"], Filter = GridFilterKind.Options,
            Text = it => Extras(it)?.Category ?? "",
        },
        new GridColumn<ProductHit>
        {
            Key = "Location", Caption = T["Lokation"],
            Text = it => Extras(it)?.Location ?? "",
        },
        new GridColumn<ProductHit>
        {
            Key = "SalesPrice", Caption = T["Salgspris"], Filter = GridFilterKind.NumberRange,
            Text = it => it.Price?.ToString("N2", Danish) ?? "",
            Number = it => it.Price,
        },
        new GridColumn<ProductHit>
        {
            Key = "StockCount", Caption = T["Lager"], Filter = GridFilterKind.NumberRange,
            Text = it => it.Stock.GetValueOrDefault().ToString("0.##", Danish),
            Number = it => it.Stock.GetValueOrDefault(),
            Sum = true, SumFormat = "0.##",
            Status = it => it.Stock.Level(Extras(it)?.MinQuantity).Mark(),
        },
        new GridColumn<ProductHit>
        {
            Key = "IsEnabled", Caption = T["Aktiv"], Filter = GridFilterKind.YesNo,
            IsServerFiltered = true, InitiallyHidden = true,
            Text = it => it.IsEnabled ? T["Ja"] : T["Nej"],
            Flag = it => it.IsEnabled,
        },
        new GridColumn<ProductHit>
        {
            Key = "MinPurchaseQuantity", Caption = T["Min."], Filter = GridFilterKind.NumberRange,
            Text = it => Extras(it)?.MinQuantity?.ToString("0.##", Danish) ?? "",
            Number = it => Extras(it)?.MinQuantity, InitiallyHidden = true,
        },
        new GridColumn<ProductHit>
        {
            Key = "MaxPurchaseQuantity", Caption = T["Maks."], Filter = GridFilterKind.NumberRange,
            Text = it => Extras(it)?.MaxQuantity?.ToString("0.##", Danish) ?? "",
            Number = it => Extras(it)?.MaxQuantity, InitiallyHidden = true,
        },
        // The sales counts exist only in the register.
        SoldColumn("CurrentYearSoldCount", Texts.K("Solgt stk. i år"), it => it.CurrentYear),
        SoldColumn("PreviousYearSoldCount", Texts.K("Solgt stk. sidste år"), it => it.PreviousYear),
        SoldColumn("YearBeforePreviousSoldCount", Texts.K("Solgt stk. forrige år"), it => it.YearBeforePrevious),
        SoldColumn("Last3MonthsSoldCount", Texts.K("Antal solgt (seneste 3 måneder)"), it => it.Last3Months),
        SoldColumn("Last6MonthsSoldCount", Texts.K("Antal solgt (seneste 6 måneder)"), it => it.Last6Months),
        SoldColumn("Last30DaysSoldCount", Texts.K("Solgt antal (sidste 30 dage)"), it => it.Last30Days),
        SoldColumn("LifetimeSoldCount", Texts.K("Solgt antal (i alt)"), it => it.Lifetime),
        // One column per product attribute, after the fixed ones.
        .. attributes.Select(it => it.ToGridColumn(Extras)),
    ];

    // ---- live fetching as you type -------------------------------------

    public void Dispose()
    {
        // Cancels any pending or running search so it does not call Show on a disposed component.
        _searchDelay?.Cancel();
        _searchDelay?.Dispose();
    }

    /// <summary>Shows the given rows instead of this page's own list — the
    /// scanner uses it to find one product among many without going anywhere.</summary>
    public void Show(IReadOnlyList<ProductHit> hits)
    {
        _hits = hits;
        _extras = Catalog.TableExtras(hits.Select(it => it.ProductId).ToList());
        // Counts belong to the previous rows; clearing them keeps stale numbers off the new ones
        // until the fetch below answers.
        _sold = new Dictionary<int, SoldCounts>();
        StateHasChanged();
        // The rows only carry now; the year columns arrive afterwards, and
        // only when there is a register to ask.
        _ = LoadSoldCountsAsync();
    }

    private async Task LoadSoldCountsAsync()
    {
        // Sold counts come only from the register, so offline or with all seven columns hidden
        // nothing is requested.
        if (!ShowsSoldCounts || !Access.IsOnline)
        {
            return;
        }

        // Captured before the await so the reference check below can tell whether the rows changed
        // while the register answered.
        var hits = _hits;
        try
        {
            var counts = await SoldCountList.ForAsync(hits.Select(it => it.ProductId).ToList());
            // Only applies the counts if the rows are still the ones they were fetched for; a Show
            // or search that replaced _hits meanwhile would otherwise get another list's counts.
            if (ReferenceEquals(hits, _hits))
            {
                _sold = counts;
                StateHasChanged();
            }
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // A missing year column is no reason to take the list down.
            Errors.Log(e, nameof(LoadSoldCountsAsync));
        }
    }

    protected override async Task OnInitializedAsync()
    {
        _columns = CreateColumns(Catalog.ProductAttributes());
        // Initial list.
        var hits = Initial ?? await Task.Run(() => Catalog.Browse(ListLimit, Enabled()));
            
           
        Show(hits);
        try
        {
            // Quick filters depend on the columns, so this runs after CreateColumns; a failure
            // leaves the list without shared filters.
            _shared = (await ListStates.ForListAsync("ProductList"))
                .ToQuickFilters(_columns!, Time.GetLocalNow().Date);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // A missing default filter is no reason to take the list down.
            Errors.Log(e, nameof(OnInitializedAsync));
        }
    }

    // Holds back a search until typing pauses; the next keystroke cancels it.
    // Fewer than three letters is no search at all.
    private CancellationTokenSource _searchDelay;

    public async Task SearchAsync(string text)
    {
        _query = text;

        // Cancelling the previous source stops both its pending delay and any search it started,
        // so only the latest text can reach Show.
        _searchDelay?.Cancel();
        _searchDelay?.Dispose();

        string query = text.Trim();
        if (query.Length < 3) 
        {
            // Not enough letters to be worth a search. An empty box brings
            // back the full list.
            _searchDelay = null;
            _searching = false;
            // Two letters keep the current rows rather than searching; only an empty box browses
            // again. _searchedFor is cleared so "no hits" is not said about a query that was never
            // run.
            Show(query.Length == 0 ? Catalog.Browse(ListLimit, Enabled()) : _hits);
            _searchedFor = null;
            return;
        }
        // Kept in a local because _searchDelay is replaced by the next keystroke; this call must
        // keep watching its own token.
        var delay = _searchDelay = new CancellationTokenSource();
        try
        {
            // 300 ms pause between keystrokes before searching; a keystroke inside it cancels and
            // the delay throws.
            await Task.Delay(300, delay.Token);  // will be throw if cancelled.
            _searching = true;                   // actually ABOUT to start.
            StateHasChanged();

            var enabled = Enabled();
            var hits = await Task.Run(
                () => Catalog.Search(query, ListLimit, delay.Token, enabled), // may also check (!!) for cancelled.
                delay.Token);
            // Task.Run may finish even though the token was cancelled during the search, so the
            // result of a superseded search is dropped here rather than shown.
            if (delay.IsCancellationRequested)
            {
                return;
            }
            // Set only after a finished search, so the "no hits" text refers to text that was
            // really searched.
            _searchedFor = query; // only remembered when a search is actually carried out
            Show(hits);
        }
        catch (OperationCanceledException)
        {
            // Cancelled by a later keystroke, which takes over the indicator.
            return;
        }
        finally
        {
            // A cancelled search leaves the indicator to the one that replaced it.
            if (!delay.IsCancellationRequested)
            {
                _searching = false;
                StateHasChanged();
            }
        }
    }
    #endregion
}
