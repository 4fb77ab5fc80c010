using System.Globalization;
using Qualara.Actors.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The customer register as a grid: columns, filters and quick filters, with the status filters applied at the server.
/// </summary>
public partial class CustomerGrid
{
    static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    [Parameter] public Func<CustomerListItem, string>? RowClass { get; set; }
    [Parameter] public EventCallback<CustomerListItem> OnRowClick { get; set; }
    [Parameter] public EventCallback<CustomerListItem> OnRowDoubleClick { get; set; }

    /// <summary>Whether rows can be ticked, for acting on a number of customers.</summary>
    [Parameter] public bool Checkable { get; set; }

    /// <summary>The ticked customers, handed up to the caller.</summary>
    [Parameter] public EventCallback<IReadOnlyList<CustomerListItem>> OnCheckedChanged { get; set; }

    /// <summary>Unticks all rows.</summary>
    public Task ClearCheckedAsync() => _dataGrid?.ClearCheckedAsync() ?? Task.CompletedTask;

    /// <summary>The customers shown now, or null while the list is being loaded.</summary>
    public IReadOnlyList<CustomerListItem>? Listed => _customers;

    /// <summary>Whether the list shown is the kasse’s own customers.</summary>
    public bool IsOffline => _offline;

    /// <summary>The customers shown, or null while the list is being loaded.</summary>
    IReadOnlyList<CustomerListItem>? _customers;

    /// <summary>Whether the list is the kasse’s own customers (the most recent buyers, and those created offline) rather than Sapera’s register.</summary>
    bool _offline;
    string? _error;

    DataGrid<CustomerListItem> _dataGrid = null!;
    IReadOnlyList<GridColumn<CustomerListItem>> _columns = [];
    IReadOnlyList<GridQuickFilter> _shared = [];
    string _search = "";
    /// <summary>
    /// Filled from all users at start and topped up by LoadUserNamesAsync; entries are never
    /// removed, so a name once known stays for the life of the component.
    /// </summary>
    readonly Dictionary<int, string> _userNames = new();

    /// <summary>
    /// The states Sapera can turn a customer into. All of them are known, so the columns never need asking Sapera — unlike the
    /// order states, which differ from register to register.
    /// </summary>
    static readonly CustomerState[] States = [CustomerState.Active, CustomerState.Archived, CustomerState.Deleted];

    /// <summary>
    /// The states a customer can be enabled in. They go to the server with the filter, as the grid itself can only filter
    /// the rows that are already loaded.
    /// </summary>
    static readonly ActorEnabledState[] EnabledStates = [ActorEnabledState.Enabled, ActorEnabledState.Disabled];

    /// <summary>What the filter is before the grid has reported its state.</summary>
    static readonly ActorEnabledState[] DefaultEnabledStates = [ActorEnabledState.Enabled];

    /// <summary><see cref="EnabledStates"/>, by name — how the chosen ones are told from the filter menu.</summary>
    string EnabledStateName(ActorEnabledState state) => state switch
    {
        ActorEnabledState.Enabled => T["Aktiv"],
        ActorEnabledState.Disabled => T["Deaktiveret"],
        ActorEnabledState.NotSupported => T["Ikke understøttet"],
        _ => throw ExhaustiveMatch.Failed(state),
    };

    /// <summary><see cref="States"/>, by name — how the chosen ones are told from the filter menu.</summary>
    string StateName(CustomerState state) => state switch
    {
        CustomerState.Active => T["Aktiv"],
        CustomerState.Archived => T["Arkiveret"],
        CustomerState.Deleted => T["Slettet"],
        _ => throw ExhaustiveMatch.Failed(state),
    };

    /// <summary>
    /// What the list is filtered by right now, asked of Sapera as its <c>EntityState</c> — when the grid has not reported the
    /// “Tilstand” filter yet, only the active customers.
    /// </summary>
    IReadOnlyList<CustomerState> ChosenStates()
    {
        var names = _grid?.Filters.GetValueOrDefault("state")?.Options;
        // A chosen option is matched by its shown name, so the names must be the ones StateName
        // gives. An empty choice gives an empty list, not the default; only a filter that has not
        // been reported falls back to active customers.
        return names is null ? [CustomerState.Active] : States.Where(it => names.Contains(StateName(it))).ToList();
    }

    /// <summary>What the list starts out as.</summary>
    GridState? InitialGrid() => new()
    {
        // The customers that can still buy are what is wanted at the desk: deactivated
        // ones still turn up if the filter asks for them.
        Filters = new()
        {
            ["enabledState"] = new GridFilter { Options = DefaultEnabledStates.Select(EnabledStateName).ToList() },
            // The archived and deleted ones are hidden until the filter asks for them, like in the register.
            ["state"] = new GridFilter { Options = [StateName(CustomerState.Active)] },
        },
    };

    /// <summary>
    /// What the list is filtered by, in the terms Sapera is asked in — when the grid has not reported the filter yet,
    /// <see cref="DefaultEnabledStates"/>.
    /// </summary>
    IReadOnlyList<ActorEnabledState> ChosenEnabledStates()
    {
        var names = _grid?.Filters.GetValueOrDefault("enabledState")?.Options;
        // Same rule as ChosenStates: only a missing filter means the default. A filter reported
        // with nothing ticked asks for no enabled states.
        return names is null ? DefaultEnabledStates : EnabledStates.Where(it => names.Contains(EnabledStateName(it))).ToList()!;
    }

    GridState? _grid;

    async Task GridChangedAsync(GridState state)
    {
        _grid = state;
        // Offline the list is the kasse's own customers, which are not asked per filter, so
        // changing a server filter there reloads nothing.
        if (!_offline && Key() != _loaded)
            // Another slice of the register: the filter changed what Sapera is asked for.
            await ReloadAsync(_search);
    }

    /// <summary>
    /// The key covers only what Sapera is asked for: enabled states, entity states and the search.
    /// Filters the grid applies to loaded rows never cause a reload. Example: "Active|Active|"
    /// before any filter is reported and the search is empty.
    /// </summary>
    string Key() => $"{string.Join(",", ChosenEnabledStates())}|{string.Join(",", ChosenStates())}|{_search}";
    string? _loaded;
    int _loads;

    [Inject] OrderEditing Editing { get; set; } = default!;
    [Inject] DebtorCategories Categories { get; set; } = default!;
    [Inject] TimeProvider Time { get; set; } = default!;
    [Inject] RegisterAccess Access { get; set; } = default!;
    [Inject] SaperaListStates ListStates { get; set; } = default!;
    [Inject] Customers CustomerList { get; set; } = default!;
    [Inject] UiErrors Errors { get; set; } = default!;
    [Inject] Texts T { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        // Like the order list: users by name rather than by number also in a filter menu, so it is loaded before the columns.
        var users = await Editing.AllUsersAsync();
        // TryAdd keeps the first name when two users share an id, where an indexer would throw
        // nothing but silently overwrite, and Add would throw.
        foreach (var user in users)
            _userNames.TryAdd(user.Id, user.Name);

        await Categories.LoadAsync();

        _columns =
        [
            new GridColumn<CustomerListItem>
            {
                Key = "name", Caption = T["Navn"],
                Text = it => it.Name,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "identifier", Caption = T["Kundenr."],
                Text = it => it.Number ?? "",
            },
            new GridColumn<CustomerListItem>
            {
                Key = "phone", Caption = T["Telefon"],
                Text = it => it.Phone ?? "",
            },
            new GridColumn<CustomerListItem>
            {
                Key = "email", Caption = T["E-mail"],
                Text = it => it.Email ?? "",
            },
            new GridColumn<CustomerListItem>
            {
                Key = "address", Caption = T["Adresse"],
                Text = it => it.Address ?? "",
            },
            new GridColumn<CustomerListItem>
            {
                Key = "zip", Caption = T["Postnr."],
                Text = it => it.PostalCode ?? "",
            },
            new GridColumn<CustomerListItem>
            {
                Key = "city", Caption = T["By"], Filter = GridFilterKind.Options,
                Text = it => it.City ?? "",
            },
            new GridColumn<CustomerListItem>
            {
                Key = "organizationIdentifier", Caption = T["CVR"],
                Text = it => it.Cvr ?? "", InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_AccountingDebtorCategory", Caption = T["Kundekategori"],
                Filter = GridFilterKind.Options, Text = it => Categories.Name(it.DebtorCategory) ?? "",
                // The menu shows the category names; the text of a chosen one is mapped back through the categories.
                Options = Categories.Names() is { Count: > 0 } names ? names : null,
                OptionOfText = Categories.Name,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_ActorBalance", Caption = T["Saldo"], Filter = GridFilterKind.NumberRange,
                SupportsExcludeZero = true, Sum = true,
                Text = it => it.Balance?.ToString("N2", Danish) ?? "", Number = it => it.Balance,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_loyaltyPointsCount", Caption = T["Point"],
                Filter = GridFilterKind.NumberRange, SupportsExcludeZero = true, SupportsEmpty = true,
                Sum = true, SumFormat = "N0", InitiallyHidden = true,
                Text = it => it.LoyaltyPoints?.ToString(CultureInfo.InvariantCulture) ?? "",
                Number = it => it.LoyaltyPoints,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "enabledState", Caption = T["Aktiv"],
                Filter = GridFilterKind.Options, IsServerFiltered = true,
                Text = it => it.EnabledState is { } state ? EnabledStateName(state) : "",
                Options = EnabledStates.Select(EnabledStateName).ToList(),
                OptionOfId = id => Enum.IsDefined((ActorEnabledState)id) ? EnabledStateName((ActorEnabledState)id) : null,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "state", Caption = T["Tilstand"],
                Filter = GridFilterKind.Options, IsServerFiltered = true, InitiallyHidden = true,
                Text = it => StateName(it.State),
                Options = States.Select(StateName).ToList(),
                OptionOfId = id => Enum.IsDefined((CustomerState)id) ? StateName((CustomerState)id) : null,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "createdAt", Caption = T["Oprettet"],
                Filter = GridFilterKind.DateRange, Date = it => it.CreatedAt,
                Text = it => it.CreatedAt?.ToLocalTime().ToString("dd-MM-yyyy") ?? "", InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "createdByDisplayValue", Caption = T["Oprettet af"],
                Filter = GridFilterKind.Options, Text = it => UserName(it.CreatedBy), InitiallyHidden = true,
                Options = users.UserOptions(),
            },
            new GridColumn<CustomerListItem>
            {
                Key = "updatedAt", Caption = T["Opdateret"],
                Filter = GridFilterKind.DateRange, Date = it => it.UpdatedAt,
                Text = it => Day(it.UpdatedAt), InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "updateByDisplayValue", Caption = T["Opdateret af"],
                Filter = GridFilterKind.Options, Text = it => UserName(it.UpdatedBy), InitiallyHidden = true,
                Options = users.UserOptions(),
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_LatestFinancialEntryDate", Caption = T["Seneste postering"],
                Filter = GridFilterKind.DateRange, Date = it => it.LatestEntryDate,
                Text = it => Day(it.LatestEntryDate), InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_LatestStockEntryDate", Caption = T["Seneste lagerbevægelse"],
                Filter = GridFilterKind.DateRange, Date = it => it.LatestStockEntryDate,
                Text = it => Day(it.LatestStockEntryDate), InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_ReminderState", Caption = T["Rykkerstatus"],
                Filter = GridFilterKind.Options, Text = it => it.ReminderKind is { } kind ? ReminderName(kind) : "",
                Options = Enum.GetValues<ActorCurrentReminderKind>().Select(ReminderName).ToList(),
                InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_NextReminderDate", Caption = T["Næste rykker dato"],
                Filter = GridFilterKind.DateRange, Date = it => it.NextReminderDate,
                Text = it => Day(it.NextReminderDate), InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_HasActiveSubscription", Caption = T["Har aktivt abonnement"],
                Filter = GridFilterKind.YesNo, Flag = it => it.HasActiveSubscription,
                Text = it => it.HasActiveSubscription ? T["Ja"] : "", InitiallyHidden = true,
            },
            new GridColumn<CustomerListItem>
            {
                Key = "customColumn_HasActiveRentalContract", Caption = T["Har aktiv lejekontrakt"],
                Filter = GridFilterKind.YesNo, Flag = it => it.HasActiveRentalContract,
                Text = it => it.HasActiveRentalContract ? T["Ja"] : "", InitiallyHidden = true,
            },
        ];

        // The categories are loaded a second time here inside the try: an exception from this call
        // is logged instead of stopping the screen, and the list below still loads.
        try
        {
            await Categories.LoadAsync();

            // The filter menu in Sapera’s own words, where that has been made.
            var additional = await ListStates.ForListAsync("actor_directory_Customer");
            // The quick filters are matched against _columns, so the columns must be built first.
            // Today's local date is handed over as the anchor for relative date ranges.
            _shared = additional.ToQuickFilters(_columns, Time.GetLocalNow().Date);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // Columns and filters without these are still there; the list is loaded regardless.
            Errors.Log(e, nameof(OnInitializedAsync));
        }

        // Always an empty search at start, after the columns and quick filters exist, so the first
        // load asks with the initial state filters as their defaults.
        await ReloadAsync("");
    }

    /// <summary>
    /// Reloads the list. When logged in to Sapera the search is asked of the register itself, and when not, or when Sapera
    /// cannot be reached, the kasse’s own customers are what is shown (<see cref="Customers.FromDevice"/>).
    /// </summary>
    public async Task ReloadAsync(string search)
    {
        _search = search;
        _error = null;

        // Each call takes a new number, the offline branch included, so an online load still in
        // flight is discarded once the kasse has gone offline.
        var load = ++_loads;
        try
        {
            // When not logged in, the key is left as it was, and GridChangedAsync will not reload
            // while _offline is set anyway.
            if (Access.IsLoggedIn is false)
            {
                // Without an open connection there is nothing to ask about kundekategori or saldo — the kasse’s own customers.
                _offline = true;
                _customers = CustomerList.FromDevice(search);
                return;
            }

            // Recorded before the request rather than after, so that a grid state report arriving
            // while this load is in flight, with the same filter and search, does not start the
            // same load a second time.
            _loaded = Key();
            var customers = await CustomerList.ListAsync(search, ChosenEnabledStates(), ChosenStates());

            // Compared against the counter captured before the await: a reload started meanwhile
            // (a filter change or a new search) has bumped it, so this older result is dropped
            // rather than overwriting the newer one. The bump happens before any await, so the
            // latest call always wins.
            if (load != _loads)
                return; // the filter changed and a newer slice of the register is on its way.

            await LoadUserNamesAsync(customers);
            if (load != _loads)
                return; // a newer load started while the user names were being asked for.

            _customers = customers;
            _offline = false;
        }
        catch (OfflineException)
        {
            if (load != _loads)
                return; // a newer load has already landed.
            // The search is still applied to the kasse's own customers, so a search typed while
            // the connection drops is not lost.
            _offline = true;
            _customers = CustomerList.FromDevice(search);
        }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // An empty list, not null, so the grid is still shown next to the error instead of the
            // loading text staying up.
            _customers = [];
            _error = Errors.Report(e, nameof(ReloadAsync));
        }
        finally
        {
            // In finally so the view refreshes on every path, including the early returns and the
            // one for a stale load.
            StateHasChanged();
        }
    }

    /// <summary>
    /// The register has the kasse’s users by number, like the orders do — the names are asked for the first time one shows.
    /// </summary>
    async Task LoadUserNamesAsync(IReadOnlyList<CustomerListItem> customers)
    {
        // A user number is collected from both the creator and the updater, without duplicates,
        // and only when its name is not cached yet. So a user is fetched at most once per load,
        // and on later loads only if missing.
        foreach (var user in customers.SelectMany(it => (int?[])[it.CreatedBy, it.UpdatedBy]).OfType<int>().Distinct().Where(it => _userNames.ContainsKey(it) is false))
            try
            {
                // Left out on failure, like in the order list, so that it is tried again the next time a customer by that user shows.
                if (await Editing.UserNameAsync(user) is { } name)
                    _userNames[user] = name;
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                Errors.Log(e, nameof(LoadUserNamesAsync));
                // The first failure stops the loop, so a failing service is not called once per
                // remaining user. The names not yet fetched show as blank until a later load finds
                // them.
                return;
            }
    }

    /// <summary>
    /// A user whose name is not known yet, or a missing user, shows as blank rather than as a
    /// number.
    /// </summary>
    string UserName(int? user) => user is { } id ? _userNames.GetValueOrDefault(id) ?? "" : "";

    /// <summary>
    /// The dates the register gives are shown as the local day; a missing date is shown as nothing.
    /// </summary>
    static string Day(DateTimeOffset? date) => date?.ToLocalTime().ToString("dd-MM-yyyy", CultureInfo.InvariantCulture) ?? "";

    /// <summary>
    /// The keys go through Texts.K and are translated once by T, so the menu and the cells give the
    /// same text for each kind.
    /// </summary>
    string ReminderName(ActorCurrentReminderKind kind) => T[kind switch
    {
        ActorCurrentReminderKind.NoReminder => Texts.K("Ingen rykker"),
        ActorCurrentReminderKind.PendingReminder1 => Texts.K("Afventer 1. rykker"),
        ActorCurrentReminderKind.Reminder1 => Texts.K("1. rykker sendt"),
        ActorCurrentReminderKind.PendingReminder2 => Texts.K("Afventer 2. rykker"),
        ActorCurrentReminderKind.Reminder2 => Texts.K("2. rykker sendt"),
        ActorCurrentReminderKind.PendingReminder3 => Texts.K("Afventer 3. rykker"),
        ActorCurrentReminderKind.Reminder3 => Texts.K("3. rykker sendt"),
        ActorCurrentReminderKind.AllRemindersSent => Texts.K("Alle rykkere sendt"),
        _ => throw ExhaustiveMatch.Failed(kind),
    }];
}
