using System.Text.Json;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Which columns the offline <i>products table</i> shows, resolved in priority
/// order. The cache answers from the last local save only.
/// </summary>
/// <remarks>
/// This reads the same <c>UiListStates</c> the desktop dashboard's "Select
/// columns" modal does and keeps the Mobile ones.
/// </remarks>
public sealed class TableColumns(RegisterAccess access)
{
    public const string Identifier = "ProductIdentifier";
    public const string Name = "DisplayName";
    public const string Category = "CategoryDisplayName";
    public const string Price = "CurrentSalesPrice";
    public const string Stock = "Availability";
    public const string AttributePrefix = "InventoryAttribute_";

    /// <summary>
    /// The five columns on a clean install: SKU, name, category, price, stock.
    /// Attributes are not among them - that is what the column picker is for.
    /// </summary>
    public static IReadOnlyList<string> Defaults { get; } =
    [
        Identifier, Name,
        Category, Price,
        Stock
    ];

    /// <summary>
    /// The live server's answer first - tried on every resolve while online, so
    /// a change takes effect on next load rather than waiting for a sync, and the
    /// cache is rewritten from it at the same time - then the cache from the last
    /// save, then <see cref="Defaults"/>.
    /// </summary>
    public async Task<IReadOnlyList<string>> ForTabAsync(int tabId)
    {
        // The key is per tab, so each tab caches its own list.
        var key = $"table-columns-sapera:{tabId}";

        // When signed out, the server is never asked. Only MisaviaCallException falls through to
        // the cache, and any other exception propagates.
        if (access.IsLoggedIn)
            try
            {
                // The same call the desktop dashboard's "Select columns" modal reads
                // (ApiProductController.GetSelectableListColumnItemsModel). Asked
                // until one is not empty - WebUIDeviceKind=1 (Mobile) first, the
                // widest set, then 2 (Tablet) where nothing is Mobile-marked - like
                // the sync's catalog fetch.
                var server = await SaperaDefaultAsync(tabId);

                // An empty or null answer is not cached, so it cannot overwrite a good cached
                // list, and the cache is read instead.
                if (server is { Count: > 0 })
                {
                    // The cache is written before returning, so the next offline resolve sees this
                    // exact list.
                    access.Cache.SetSetting(key, JsonSerializer.Serialize(server));
                    return server;
                }
            }
            catch (MisaviaCallException)
            {
                // Fall back to the cache; nothing to do if that is empty either.
            }

        return Read(key) ?? Defaults;
    }

    private IReadOnlyList<string>? Read(string key)
    {
        var json = access.Cache.GetSetting(key);
        // A missing setting yields null, which makes the caller use Defaults.
        return json is null ? null : JsonSerializer.Deserialize<List<string>>(json);
    }

    private async Task<IReadOnlyList<string>?> SaperaDefaultAsync(int tabId)
    {
        return await access.Session.CallAsync<IReadOnlyList<string>?>(async clients =>
        {
            var model = (await clients.Resolve<IUiListStateApiServiceAsyncClient>()
                .GetUiListStatesModelAsync(new GetUiListStatesModelRequest
                {
                    UiListSystemName = $"ProductGridViewDashboardTab{tabId}"
                })).UnwrapValue().GetValueOrDefault();

            // The state named by DefaultStateId wins, and the IsDefault flag is only a fallback.
            // With neither, the result is null and the resolve drops to the cache.
            var state = model?.UiListStates.FirstOrDefault(it => it.Id == model.DefaultStateId)
                        ?? model?.UiListStates.FirstOrDefault(it => it.IsDefault);

            if (state is null) return null;

            var columns = state.ColumnStates.Where(it => it.UiDeviceKind == Core.Contract.Api.UiListStates.UiDeviceKind.Mobile).ToList();
            // Tablet columns are used only when the state has no Mobile column at all, never
            // merged with Mobile ones.
            if (columns.Count == 0)
                columns = state.ColumnStates.Where(it => it.UiDeviceKind == Core.Contract.Api.UiListStates.UiDeviceKind.Tablet).ToList();

            // Columns with IsVisible left null count as visible, and a null Order sorts after
            // every numbered one. OrderBy is stable, so ties keep the server's order.
            return columns.Where(it => it.IsVisible != false).OrderBy(it => it.Order ?? int.MaxValue).Select(it => it.ColumnSystemName).ToList();
        });
    }
}
