/*
 * Keeps each list's saved view settings from the back office and mirrors them as JSON in the
 * register's local setting cache, keyed by the list name. When the register is logged in, reads go
 * to the server and the result is cached before it is returned. When it is logged out, or the call
 * throws MisaviaCallException, the last cached copy is returned, or an empty list if there is
 * none. A save sends one create command and then fetches the whole set again to overwrite the
 * cache, so the cache matches the server after each successful save.
 */
using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.UiListStates;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// The saved list settings held by the back office, cached in the register so the last ones
// seen still stand when it is signed out or the service is out of reach.
public sealed class SaperaListStates
{
    /// <summary>
    /// Supplies the login flag, the local setting cache and the session through which every server
    /// call runs.
    /// </summary>
    readonly RegisterAccess access;

    public SaperaListStates(RegisterAccess access)
    {
        this.access = access;
    }

    /// <summary>
    /// Reads only the cache and never calls out, so it returns null for a list that was never
    /// fetched, where ForListAsync would return an empty list.
    /// </summary>
    public IReadOnlyList<SaperaListState>? Known(string listName) =>
        this.access.Cache.GetSetting("sapera-list-states:" + listName) is { } stored
            ? JsonSerializer.Deserialize<List<SaperaListState>>(stored)
            : null;

    public async Task<IReadOnlyList<SaperaListState>> ForListAsync(string listName)
    {
        var key = "sapera-list-states:" + listName;
        // A logged-out register skips the network entirely. The cache is written only after a
        // successful fetch, so a failed call leaves the previous entry as it was.
        if (this.access.IsLoggedIn)
        {
            try
            {
                var states = await this.FetchAsync(listName);
                this.access.Cache.SetSetting(key, JsonSerializer.Serialize(states));
                return states;
            }
            catch (MisaviaCallException)
            {
                // Out of reach: the settings as this register last saw them stand.
            }
        }

        // The ?? [] covers a cached entry whose JSON deserializes to null.
        return this.access.Cache.GetSetting(key) is { } stored
            ? JsonSerializer.Deserialize<List<SaperaListState>>(stored) ?? []
            : [];
    }

    public async Task SaveAsync(
        string listName,
        string name,
        bool shortcut,
        bool forEveryone,
        IReadOnlyList<SaperaColumnState> columns,
        IReadOnlyList<int>? groupIds = null,
        bool inMainMenu = false)
    {
        // The access kind is chosen in this order: a non-empty groupIds list gives UserGroups even
        // when forEveryone is true, then forEveryone gives Global, and otherwise the state belongs
        // to the user. If this call throws, the refetch below never runs and the cache keeps its
        // old value.
        await this.access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IUiListStateApiServiceAsyncClient>();
            var updates = new List<IModelUpdateContract<UiListState>>
            {
                new ChangeUiListStateModelUpdate
                {
                    // Quick access is always switched on for a new state, whatever the caller
                    // passes.
                    IsQuickAccessAvailable = true.ToOptional(),
                    IsShownAsShortcut = shortcut.ToOptional(),
                    IsVisibleInMainMenu = inMainMenu.ToOptional()
                }
            };
            // Every column is sent once per device kind, so two columns produce four column
            // updates after the single change update. A null IsVisible is sent as visible. A sort
            // state is sent only when a direction is set, with its order defaulting to 0.
            foreach (var device in new[] { UiDeviceKind.Desktop, UiDeviceKind.Mobile })
                updates.AddRange(columns.Select(it => new AddUiColumnStateModelUpdate
                {
                    ColumnSystemName = it.Key,
                    UiDeviceMode = device,
                    Order = it.Order.ToOptional(),
                    IsVisible = (it.IsVisible ?? true).ToOptional(),
                    SortState = it.SortDirection is { } direction
                        ? new UiColumnSortStateModel
                        {
                            SortDirection = (SortDirection)direction,
                            SortOrder = it.SortOrder ?? 0
                        }.ToOptional()
                        : null,
                    // The columns travel with their own filter rows - none when the list shows everything.
                    FilterItems = it.Filter.Count == 0
                        ? null
                        : it.Filter.Select(item => new UiColumnFilterItemModel
                        {
                            Tag = item.Tag?.ToOptional(),
                            StringValue = item.Text?.ToOptional(),
                            IntValue = item.Int.ToOptional(),
                            DecimalValue = item.Decimal.ToOptional(),
                            DateValue = item.Date.ToOptional(),
                            BooleanValue = item.Flag.ToOptional(),
                            EntityIdValue = item.EntityId.ToOptional()
                        }).ToList().ToOptional<IList<UiColumnFilterItemModel>>()
                }));

            (await api.CreateUiListStateAsync(new CreateUiListStateCommand
            {
                ListSystemName = listName,
                DisplayName = name,
                AccessKind = groupIds is { Count: > 0 }
                    ? UiStateAccessKind.UserGroups
                    : forEveryone ? UiStateAccessKind.Global : UiStateAccessKind.User,
                UserGroupIds = groupIds is { Count: > 0 } ? groupIds.ToList().ToOptional<IList<int>>() : null,
                ModelUpdates = updates
            })).UnwrapValue();
            // SaveAsync discards this value.
            return true;
        }, nameof(SaveAsync));

        // The state the server now holds is what the register offers next time.
        this.access.Cache.SetSetting("sapera-list-states:" + listName, JsonSerializer.Serialize(await this.FetchAsync(listName)));
    }

    async Task<IReadOnlyList<SaperaListState>> FetchAsync(string listName) =>
        await this.access.Session.CallAsync<IReadOnlyList<SaperaListState>>(async clients =>
        {
            var api = clients.Resolve<IUiListStateApiServiceAsyncClient>();
            var model = (await api.GetUiListStatesModelAsync(new GetUiListStatesModelRequest
            {
                UiListSystemName = listName
            })).UnwrapValue().GetValueOrDefault();
            // A missing model yields an empty list instead of an error.
            if (model is null)
                return [];

            // A null id list means no state is marked as quick access.
            var quickAccess = model.QuickAccessStateIds?.ToHashSet() ?? [];
            return model.UiListStates.Select(it => new SaperaListState(
                    it.Id,
                    it.DisplayName ?? "",
                    it.IsShownAsShortcut,
                    quickAccess.Contains(it.Id),
                    it.Id == model.DefaultStateId,
                    Columns(it))
                { IsInMainMenu = it.IsVisibleInMainMenu })
                .ToList();
        }, nameof(FetchAsync));

    // The mobile column set when the server has one, the desktop set otherwise.
    static IReadOnlyList<SaperaColumnState> Columns(UiListState state)
    {
        var columns = state.ColumnStates?.Where(it => it.UiDeviceKind == UiDeviceKind.Mobile).ToList() ?? [];
        // The fallback applies to the whole set: a single mobile column hides every desktop
        // column.
        if (columns.Count == 0)
            columns = state.ColumnStates?.Where(it => it.UiDeviceKind == UiDeviceKind.Desktop).ToList() ?? [];

        // Null filter items become an empty list, which SaveAsync turns back into no filter rows.
        return columns
            .Select(it => new SaperaColumnState(
                it.ColumnSystemName!,
                it.Order,
                it.IsVisible,
                it.SortState is { } sort ? (int)sort.SortDirection : null,
                it.SortState?.SortOrder,
                it.FilterItems?.Select(item => new SaperaFilterItem(
                        item.Tag,
                        item.StringValue,
                        item.IntValue,
                        item.DecimalValue,
                        item.DateValue,
                        item.BooleanValue,
                        item.EntityIdValue))
                    .ToList() ?? []))
            .ToList();
    }
}
