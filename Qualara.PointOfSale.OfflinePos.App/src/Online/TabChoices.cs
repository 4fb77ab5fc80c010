/*
 * Works out which tabs a tab container shows at the register, and lists and creates the shared tab
 * setups kept on the server. VisibleAsync prefers a locally stored JSON list of tab names. Without
 * one, it refreshes the server's default hidden tabs into the cache when logged in, then filters
 * every tab against the cached copy. Save writes the local list that VisibleAsync reads first.
 * SetupsAsync, GroupsAsync and SaveSetupAsync go through the session to list setups, offer groups
 * for access and create a new setup.
 */
using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One shared tab-bar setup: its name and the tabs it hides (the rest show).
/// </summary>
public sealed record TabSetup(int Id, string Name, IReadOnlyList<string> Hidden);

public sealed class TabChoices
{
    /// <summary>
    /// Supplies the settings cache, the session for server calls, the login state and the user id.
    /// </summary>
    private readonly RegisterAccess _access;

    public TabChoices(RegisterAccess access)
    {
        _access = access;
    }

    /// <summary>
    /// The tabs to show for a container: the local choice when there is one, otherwise every tab
    /// except the shared tabs that Sapera hides.
    /// </summary>
    public async Task<IReadOnlyList<string>> VisibleAsync(
        string container, string localKey, IReadOnlyList<string> all, IReadOnlySet<string> saperaTabs)
    {
        var local = _access.Cache.GetSetting(localKey);
        if (local is not null)
        {
            // The setting holds a JSON array of tab names. An empty array, or JSON null, counts as
            // no choice and falls through to the shared setup.
            var chosen = JsonSerializer.Deserialize<List<string>>(local);
            if (chosen is { Count: > 0 })
                return chosen; // explicit local choice
        }

        // Cache key for the server's hidden tabs: a local key "grid" gives "grid-sapera".
        var saperaKey = localKey + "-sapera";
        if (_access.IsLoggedIn)
        {
            // The cache is overwritten only after a successful call. A MisaviaCallException leaves
            // the previous cached list in place, so offline use keeps the last known hidden tabs.
            // Other exceptions propagate.
            try
            {
                var hidden = await _access.Session.CallAsync<List<string>>(async clients =>
                {
                    var states = (await clients.Resolve<IUiTabContainerStateApiServiceAsyncClient>()
                        .GetUiTabContainerStatesModelAsync(new()
                        {
                            TabContainerSystemName = container
                        })).UnwrapValue().GetValueOrDefault();
                    // Only the default state's tabs with IsVisible false are taken. A missing
                    // state or tab list yields an empty list, which is cached, so every tab then
                    // shows.
                    return states?.DefaultState?.TabStates?
                               .Where(it => it.IsVisible is false)
                               .Select(it => it.TabSystemName).ToList()
                           ?? [];
                });
                _access.Cache.SetSetting(saperaKey, JsonSerializer.Serialize(hidden));
            }
            catch (MisaviaCallException)
            {
            }
        }

        var rawSaperaHidden = _access.Cache.GetSetting(saperaKey);
        var saperaHidden = rawSaperaHidden is null
            ? []
            : JsonSerializer.Deserialize<List<string>>(rawSaperaHidden) ?? [];
        // A tab is dropped only when it is both a shared tab and in the hidden list. With all
        // [A,B,C], shared {B,C} and hidden [C,D], the result is [A,B]; D is ignored because it is
        // not in all.
        return all.Where(it => saperaTabs.Contains(it) is false
                               || saperaHidden.Contains(it) is false).ToList();
    }

    public void Save(string localKey, IReadOnlyList<string> visible)
    {
        // Saving an empty list makes VisibleAsync ignore it and fall back to the shared setup.
        _access.Cache.SetSetting(localKey, JsonSerializer.Serialize(visible));
    }

    /// <summary>
    /// The shared setups for one container, taken from its UiTabContainerState rows in Sapera.
    /// </summary>
    public async Task<IReadOnlyList<TabSetup>> SetupsAsync(string container)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var states = (await clients.Resolve<IUiTabContainerStateApiServiceAsyncClient>()
                .GetUiTabContainerStatesModelAsync(new()
                {
                    TabContainerSystemName = container
                })).UnwrapValue().GetValueOrDefault();
            // Each stored state becomes one setup, named "#id" when it has no display name, and
            // setups are sorted case-insensitively by the current culture.
            var setups = (states?.States ?? [])
                .Select(it => new TabSetup(
                    it.Id,
                    it.DisplayName ?? $"#{it.Id}",
                    (it.TabStates ?? []).Where(tab => tab.IsVisible is false)
                    .Select(tab => tab.TabSystemName).ToList()))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList<TabSetup>();
            return setups;
        });
    }

    /// <summary>
    /// The groups offered for a shared tab setup — the operator's own groups, or every group when
    /// the operator is an administrator.
    /// </summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> GroupsAsync()
    {
        return await _access.Session.CallAsync(async clients =>
        {
            // Runs inside the session call, so the localized error is raised before any group
            // request is made.
            if (_access.UserId is not { } userId)
                throw new InvalidOperationException(Texts.L("Log kassen på Sapera først"));
            IEnumerable<Group> groups;
            if (await Administrators.IsMemberAsync(clients, userId))
            {
                var all = new List<Group>();
                // Reads groups in pages of 100 and stops at the first short page. For 250 groups
                // this requests offsets 0, 100 and 200, where the last page returns 50 and the
                // loop ends.
                for (var offset = 0;; offset += 100)
                {
                    var page = (await clients.Resolve<IGroupApiServiceAsyncClient>()
                        .GetGroupPageAsync(new GetGroupPageRequest
                        {
                            Offset = offset,
                            Count = 100
                        })).UnwrapValue();
                    all.AddRange(page.Entries);
                    if (page.Entries.Count < 100)
                        break;
                }

                groups = all;
            }
            else
            {
                var memberships = (await clients.Resolve<IMembershipApiServiceAsyncClient>()
                    .GetTrusteeMembershipsAsync(new()
                    {
                        Ids = new List<int>
                        {
                            userId
                        }.ToOptional<IList<int>>()
                    })).UnwrapValue();
                // Memberships that carry no group are dropped.
                groups = memberships.Select(it => it.Group).Where(it => it is not null)!;
            }

            // Groups are made unique by id, given "#id" when unnamed, and sorted by name.
            return groups
                .DistinctBy(it => it.Id)
                .Select(it => (it.Id, Name: it.DisplayName ?? $"#{it.Id}"))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        });
    }

    /// <summary>
    /// Creates a setup from the tabs the operator chose to show (the rest hide), access being
    /// the chosen groups when given, else everyone or private, and orders the tabs as given.
    /// </summary>
    public async Task SaveSetupAsync(string container, string name, bool forEveryone,
        IReadOnlyList<string> saperaTabs, IReadOnlyList<string> visible,
        IReadOnlyList<int>? groupIds = null)
    {
        await _access.Session.CallAsync(async clients =>
        {
            var updates = new List<IModelUpdateContract<UiTabContainerState>>();
            // One add update is made per shared tab, visible only if listed in visible. Names in
            // visible that are not shared tabs are not stored.
            updates.AddRange(saperaTabs.Select(it => new AddUiTabStateModelUpdate
            {
                TabSystemName = it,
                IsVisible = visible.Contains(it)
            }));
            // The stored tab order follows the order of saperaTabs, not of visible.
            updates.Add(new OrderUiTabStatesModelUpdate
            {
                OrderedTabSystemNames = saperaTabs
            });

            (await clients.Resolve<IUiTabContainerStateApiServiceAsyncClient>()
                .CreateUiTabContainerStateAsync(new()
                {
                    TabContainerSystemName = container,
                    DisplayName = name,
                    AccessKind = groupIds is { Count: > 0 }
                        ? UiStateAccessKind.UserGroups
                        : forEveryone
                            ? UiStateAccessKind.Global
                            : UiStateAccessKind.User,
                    UserGroupIds = groupIds is { Count: > 0 }
                        ? groupIds.ToList().ToOptional<IList<int>>()
                        : null,
                    ModelUpdates = updates
                })).UnwrapValue();
            // SaveSetupAsync discards this value. A non-empty groupIds list takes precedence over
            // forEveryone, while an empty list is treated like null.
            return true;
        });
    }
}
