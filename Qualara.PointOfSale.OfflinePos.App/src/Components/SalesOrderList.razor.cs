using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

// Salgsordrelisten: det genbrugelige grid (`DataGrid`) med Sapera-visninger som quickfilter;
// filtervalget hentes derfra i `GridChangedAsync`.
public class SalesOrderList : ComponentBase
{
    [Inject] RegisterAccess Access { get; set; } = null!;
    [Inject] TimeProvider Time { get; set; } = null!;
    [Inject] SaperaListStates ListStates { get; set; } = null!;
    [Inject] OrderEditing Editing { get; set; } = null!;
    [Inject] SalesOrders Orders { get; set; } = null!;
    [Inject] UiErrors Errors { get; set; } = null!;
    [Inject] Texts T { get; set; } = null!;

    [Parameter] public string? Search { get; set; }
    [Parameter] public int? CustomerId { get; set; }
    [Parameter] public string? ProductInstance { get; set; }
    [Parameter] public int? ProductId { get; set; }
    [Parameter] public bool ToCollectHere { get; set; }

    // Listenavnet nævner sit forfilter: én liste pr. kunde/produktinstans/produkt, så de gemte
    // visninger hører til hvert sit sted.
    string ListName => RelatedLists.Name(
        CustomerId is not null ? "actorCustomer" : ProductInstance is not null ? "productInstance"
        : ProductId is not null ? "product" : null,
        "SaleOrderList");

    // Rækkestyling og en trailing-linje under hver række leveres af siden.
    [Parameter] public Func<SalesOrderListItem, string>? RowClass { get; set; }
    [Parameter] public Func<SalesOrderListItem, string?>? Trailing { get; set; }
    [Parameter] public EventCallback<SalesOrderListItem> OnRowClick { get; set; }
    [Parameter] public EventCallback<SalesOrderListItem> OnRowDoubleClick { get; set; }
    [Parameter] public bool ScrollToMarked { get; set; }
    // Kun online hentes de øverste åbne ordrer i baggrunden, så de kan åbnes offline.
    [Parameter] public bool PrepareOffline { get; set; }

    // Afkrydsning til masseændringer: `OnCheckedChanged` melder de afkrydsede rækker, jf. `DataGrid.Checkable`.
    [Parameter] public bool Checkable { get; set; }
    [Parameter] public EventCallback<IReadOnlyList<SalesOrderListItem>> OnCheckedChanged { get; set; }

    public Task ClearCheckedAsync() => _dataGrid?.ClearCheckedAsync() ?? Task.CompletedTask;

    DataGrid<SalesOrderListItem>? _dataGrid;

    // Antal øverste rækker der forberedes offline i baggrunden, når standardlisten vises online.
    const int PreparedOrders = 30;

    // Ordretyperne (`OrderTypeInfo`) og listens titler i ental/flertal (fra `SalesOrders.CaptionsAsync`).
    IReadOnlyList<OrderTypeInfo> _types = Array.Empty<OrderTypeInfo>();
    string _singular = "Salgsordre";
    string _plural = "Salgsordrer";

    // Brugerne til medarbejderfiltrene og navnene pr. bruger-id.
    IReadOnlyList<OrderUser> _users = Array.Empty<OrderUser>();
    readonly Dictionary<int, string> _userNames = new();
    IReadOnlyList<GridColumn<SalesOrderListItem>> _columns = null!;
    GridState _grid = null!;
    IReadOnlyList<GridQuickFilter> _shared = Array.Empty<GridQuickFilter>();

    // Rækkesættet: `SalesOrders.Cached` viser det sidst hentede sæt med det samme. `_loaded` er nøglen
    // for det hentede sæt; hver hentning har sit nummer, så et forældet svar ikke overskriver et nyere.
    IReadOnlyList<SalesOrderListItem>? _orders;
    string? _error;
    string? _loaded;
    int _load;

    // Åbne ordrer er standardvalget i statusfiltret (jf. `SalesOrders.OpenStates`).
    static readonly IReadOnlyList<int> Open = SalesOrders.OpenStates;

    static GridState InitialGrid() => new()
    {
        Filters = new Dictionary<string, GridFilter>
        {
            ["State"] = new()
            {
                Options = SalesOrders.States.Where(it => Open.Contains(it.State))
                    .Select(it => it.Name).ToList(),
            },
        },
    };

    // De viste rækker, til masseændringer udefra.
    public IReadOnlyList<SalesOrderListItem> Listed => _orders!;

    public string? UserName(int userId) => _userNames.GetValueOrDefault(userId);

    // Kendte typer og gemte visninger vises straks; er de kendt, hentes de forfra i baggrunden.
    protected override async Task OnInitializedAsync()
    {
        (_singular, _plural) = await Orders.CaptionsAsync();
        _types = Editing.KnownTypes();
        var knownStates = ListStates.Known(ListName);
        // With no known types the first render waits for a fetch; a failure there leaves _types
        // empty and the type filter without options.
        if (_types.Count == 0) await RefreshTypesAsync();
        _users = await Editing.AllUsersAsync();
        // TryAdd keeps the first name when the user list has duplicate ids instead of throwing.
        foreach (var user in _users) _userNames.TryAdd(user.Id, user.Name);
        var columns = T.SalesOrderColumns(_singular, SalesOrders.States, _types,
            id => _userNames.GetValueOrDefault(id), _users);
        var states = knownStates ?? await ListStates.ForListAsync(ListName);
        _shared = states.ToQuickFilters(columns, Time.GetLocalNow().Date);
        _columns = columns;
        // Fire-and-forget: the refresh runs after the first render with the known setup and
        // replaces the shared quick filters when it finishes.
        if (knownStates is not null) _ = RefreshSetupAsync(columns);
    }

    // Henter listen med de aktuelle filtre; det cachede sæt vises straks, mens det friske hentes.
    public Task ReloadAsync() => RunAsync(async () =>
    {
        var load = ++_load;
        var (states, filter, search) = SaperaFilters();
        // The cached set is shown only when nothing is shown yet or the filter key changed; a
        // repeat load with the same key keeps the rows on screen until the fresh set arrives.
        if (_orders is null || _loaded != LoadKey(states, filter, search))
        {
            _orders = Orders.Cached(search, states, filter);
            StateHasChanged();
        }
        var orders = await Orders.ListAsync(search, states, filter);
        // A newer ReloadAsync started while this one awaited; its result wins, so this stale set
        // is dropped without touching _orders or _loaded.
        if (load != _load)
        {
            return;
        }
        _orders = orders;
        // The key is set only after the fresh set arrives, so GridChangedAsync keeps reloading
        // while a load for that key has not yet finished.
        _loaded = LoadKey(states, filter, search);
        await LoadUserNamesAsync(orders);
        // Kun standardlisten (åbne ordrer, ingen søgning og ingen filtre) forberedes offline.
        if (PrepareOffline && Access.IsOnline && string.IsNullOrWhiteSpace(search)
            && states.OrderBy(s => s).SequenceEqual(Open.OrderBy(s => s)) && filter.IsNone)
            PrepareOrdersOffline(orders.Select(it => it.Id).Take(PreparedOrders).ToList());
    });

    static string LoadKey(IReadOnlyList<int> states, SalesOrderListFilter filter, string? search) =>
        $"{string.Join(",", states)}|{filter.Key}|{search}";

    // Henter ordretyperne forfra; en fejl logges, og de kendte typer bruges videre.
    async Task RefreshTypesAsync()
    {
        try { _types = await Editing.TypesAsync(); }
        catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); }
    }

    // Henter typerne og listens gemte visninger forfra, når de kendte blev vist først.
    async Task RefreshSetupAsync(IReadOnlyList<GridColumn<SalesOrderListItem>> columns)
    {
        await RefreshTypesAsync();
        var states = await ListStates.ForListAsync(ListName);
        // The refresh finishes outside the render flow, so the update is marshalled through
        // InvokeAsync before StateHasChanged.
        await InvokeAsync(() =>
        {
            _shared = states.ToQuickFilters(columns, Time.GetLocalNow().Date);
            StateHasChanged();
        });
    }

    async Task GridChangedAsync(GridState state)
    {
        _grid = state;
        var (states, filter, search) = SaperaFilters();
        // Sideskift, rulning og sortering ændrer ikke `LoadKey`: kun et nyt filtervalg eller en ny
        // søgning henter forfra.
        if (LoadKey(states, filter, search) == _loaded) return;
        await ReloadAsync();
    }

    // Gridets filtre og søgningen i Sapera-termer. Uden søgeparameter bruges det første udfyldte af
    // kundenavn, identifikation og emne som søgning; intet typevalg giver ingen typebegrænsning.
    (IReadOnlyList<int> States, SalesOrderListFilter Filter, string? Search) SaperaFilters()
    {
        var filters = _grid?.Filters ?? new Dictionary<string, GridFilter>();
        // Et tomt tekstfelt giver intet filter.
        string? Named(string key) => filters.GetValueOrDefault(key)?.Text is { } it && !string.IsNullOrWhiteSpace(it)
            ? it.Trim() : null;
        // The Search parameter wins over grid text filters; only the first non-blank of
        // CustomerName, Identifier and Subject is used, the others are ignored.
        var search = string.IsNullOrWhiteSpace(Search)
            ? Named("CustomerName") ?? Named("Identifier") ?? Named("Subject") : Search;

        var stateNames = filters.GetValueOrDefault("State")?.Options;
        // With no State filter at all the list is empty, which places no status restriction on the
        // query.
        var states = stateNames is not null ? SalesOrders.States.Where(it => stateNames.Contains(it.Name))
            .Select(it => it.State).ToList() : new List<int>();

        var typeNames = filters.GetValueOrDefault("Type")?.Options;
        // Null here means no type restriction; a selection matching no known type gives an empty
        // id list instead.
        var types = typeNames is not null ? _types.Where(it => typeNames.Contains(it.Name)).Select(it => it.Id).ToList()
            : null;

        var (fromCreated, toCreated) = filters.GetValueOrDefault("CreatedAt")?.Dates(Time.GetLocalNow().Date) ?? new DateSpan(null, null);
        var (deliveryFrom, deliveryTo) = filters.GetValueOrDefault("PromisedCompletionDate")?.Dates(Time.GetLocalNow().Date)
            ?? new DateSpan(null, null);
        var amount = filters.GetValueOrDefault("TotalAmount");
        // Ingen valgte statusser giver en tom liste: `-1` er ingen status.
        if (filters.GetValueOrDefault("State")?.Options is { Count: 0 })
            states = [-1];
        return (states, new SalesOrderListFilter(types, UserId("TaskAssignee"), fromCreated, toCreated,
            deliveryFrom, deliveryTo, amount?.From, amount?.To)
        {
            OperatorUserId = UserId("CreatedBy"),
            CustomerIdentification = Named("CustomerIdentification"),
            Email = Named("Email"),
            RequisitionNumber = Named("RequisitionNumber"),
            ProductInstance = ProductInstance ?? Named("ProductInstance"),
            CustomerId = CustomerId,
            ProductId = ProductId,
            ToCollectHere = ToCollectHere,
        }, search);

        // Et medarbejderfilter med præcis ét valgt navn giver brugerens id.
        int? UserId(string key) => filters.GetValueOrDefault(key)?.Options is [{ } name]
            ? _users.FirstOrDefault(it => it.Name == name)?.Id : null;
    }

    // Navne på medarbejdere der ikke allerede er kendt, slås op én gang pr. bruger.
    async Task LoadUserNamesAsync(IReadOnlyList<SalesOrderListItem> orders)
    {
        // Assignee and operator ids are merged and deduplicated, and ids already known are
        // skipped, so each unknown user is looked up once per load.
        foreach (var user in orders.Select(it => it.AssigneeUserId).Concat(orders.Select(it => it.OperatorUserId))
                     .OfType<int>().Distinct().Where(it => !_userNames.ContainsKey(it)))
        {
            try
            {
                // A null name leaves the id unknown, so it is looked up again on the next load.
                if (await Editing.UserNameAsync(user) is { } name) _userNames[user] = name;
            }
            catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); }
        }
    }

    // I baggrunden: ordrernes arbejdsdata og selve ordrerne hentes, så de kan åbnes offline; fejl logges.
    void PrepareOrdersOffline(IReadOnlyList<int> orderIds)
    {
        // Runs off the UI thread and is never awaited; it does not touch component state, only the
        // services, and logs its own failures.
        _ = Task.Run(async () =>
        {
            try
            {
                await Editing.PrepareOfflineAsync(orderIds);
                // Each order is fetched one at a time after the working data, so a failure stops
                // the remaining ids.
                foreach (var id in orderIds) await Orders.GetAsync(id);
            }
            catch (Exception ex) when (ex is not OutOfMemoryException) { Errors.Log(ex); }
        });
    }

    async Task RunAsync(Func<Task> action)
    {
        _error = null;
        try
        {
            await action();
        }
        catch (OfflineException)
        {
            _error = T.Format("Sapera kan ikke nås lige nu. {0} kræver forbindelse.", _plural);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            _error = Errors.Report(ex);
        }
        finally
        {
            StateHasChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_error is not null)
        {
            builder.OpenElement(0, "p");
            builder.AddAttribute(1, "class", "pos-error");
            builder.AddContent(2, _error);
            builder.CloseElement();
        }
        // Columns are set last in OnInitializedAsync, so a null value means setup is still running
        // and only a loading line is shown.
        if (_columns is null)
        {
            builder.OpenElement(3, "p");
            builder.AddAttribute(4, "class", "pos-muted");
            builder.AddContent(5, T.Format("Henter {0} …", _plural.ToLowerInvariant()));
            builder.CloseElement();
            return;
        }
        builder.OpenComponent<DataGrid<SalesOrderListItem>>(6);
        builder.AddComponentParameter(7, "Name", ListName);
        builder.AddComponentParameter(8, "Columns", _columns);
        builder.AddComponentParameter(9, "Rows", _orders ?? Array.Empty<SalesOrderListItem>());
        // A new initial state is built on each render, with the open states preselected in the
        // status filter.
        builder.AddComponentParameter(10, "Initial", InitialGrid());
        builder.AddComponentParameter(11, "SharedQuickFilters", _shared);
        builder.AddComponentParameter(12, "SavesToSapera", true);
        // The grid is told the set may be truncated when 300 or more rows came back.
        builder.AddComponentParameter(13, "IsComplete", (_orders?.Count ?? 0) < 300);
        builder.AddComponentParameter(14, "RowClass", RowClass);
        builder.AddComponentParameter(15, "Trailing", Trailing);
        builder.AddComponentParameter(16, "Checkable", Checkable);
        builder.AddComponentParameter(17, "OnCheckedChanged", EventCallback.Factory.Create(this, OnCheckedChanged));
        builder.AddComponentParameter(18, "OnRowClick", EventCallback.Factory.Create(this, OnRowClick));
        builder.AddComponentParameter(19, "OnRowDoubleClick", EventCallback.Factory.Create(this, OnRowDoubleClick));
        builder.AddComponentParameter(20, "ScrollToMarked", ScrollToMarked);
        builder.AddComponentParameter(21, "OnStateChanged", EventCallback.Factory.Create<GridState>(this, GridChangedAsync));
        builder.AddComponentReferenceCapture(22, it => _dataGrid = (DataGrid<SalesOrderListItem>)it);
        builder.CloseComponent();
        // The empty note shows only for a loaded empty set, not while _orders is still null.
        if (_orders is { Count: 0 })
        {
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "class", "pos-muted");
            builder.AddContent(25, T.Format("Ingen {0}.", _plural.ToLowerInvariant()));
            builder.CloseElement();
        }
    }
}
