/*
 * Loads data for the order editor from remote services, each call running through
 * _session.CallAsync, which resolves a typed service client and unwraps the response. Item states
 * are fetched only when a server setting turns them on; otherwise no states request is made. The
 * customer and product-instance searches each fetch one fixed-size page and turn the entries into
 * display records. Instance labels are built by joining only the non-blank parts. The methods
 * share no state beyond the session.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed partial class OrderEditing
{
    // ------------------------------- remote calls -------------------------------

    private async Task<IReadOnlyList<ItemStateInfo>> FetchItemStatesAsync(int organizationalUnitId)
    {
        // Gate on the show-item-state server setting.
        var settings = await _session.CallAsync(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>()
                .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = SettingsCategory,
                    SettingSystemNames = [ShowItemStateSetting],
                    LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue(), "ItemStatesAsync");

        // A missing setting and a null BoolValue both count as off, because only an exact true
        // passes the comparison.
        var show = settings.FirstOrDefault(it => it.SystemName == ShowItemStateSetting)?.BoolValue == true;

        // Returning early here means the second request is never sent when the feature is
        // disabled.
        if (!show) return [];

        var states = await _session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderItemStateApiServiceAsyncClient>()
                .GetSalesOrderItemStatesAsync(new GetSalesOrderItemStatesRequest()))
                .UnwrapValue(), "ItemStatesAsync");

        // GetValueOrDefault can yield null for an empty entry, and OfType drops those nulls before
        // projection. The result is sorted by name in the current culture, ignoring case.
        return states
            .Select(it => it.GetValueOrDefault())
            .OfType<SalesOrderItemState>()
            .Select(it => new ItemStateInfo(it.Id, it.DisplayName, it.IsBlocker))
            .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Returns at most 8 actors with the customer role, with enabled and disabled ones alike,
    /// matched against the trimmed search text.
    /// </summary>
    private async Task<IReadOnlyList<CustomerInfo>?> SearchCustomersAsync(string search)
    {
        return await _session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(new GetActorsPageRequest
            {
                Offset = 0,
                Count = 8,
                RoleSystemName = "Customer".ToOptional(),
                SearchPattern = search.Trim().ToOptional(),
                EnabledStates = new List<ActorEnabledState> { ActorEnabledState.Enabled, ActorEnabledState.Disabled }.ToOptional<IList<ActorEnabledState>>(),
                PropertiesToLoad = ActorProperties.Phones | ActorProperties.Emails
            })).UnwrapValue();

            return page.Entries.Select(Projections.Instance.ToCustomerInfo).ToList();
        });
    }

    private async Task<IReadOnlyList<CostInstanceHit>> SearchProductInstancesAsync(string search)
    {
        // Blank input gives an empty list without a server call, so the page request always has a
        // non-blank pattern.
        if (string.IsNullOrWhiteSpace(search)) return [];

        var page = await _session.CallAsync(async clients =>
            (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().GetProductInstancePageAsync(new GetProductInstancePageRequest
            {
                Offset = 0,
                Count = 30,
                SearchPattern = search.Trim().ToOptional(),
                IsSoldStates = new List<ProductInstanceIsSoldState> { ProductInstanceIsSoldState.NotSold }.ToOptional<IList<ProductInstanceIsSoldState>>(),
                PropertiesToLoad = ProductInstancePageProperties.Product.ToOptional()
            })).UnwrapValue());

        // The page carries the stock of its instances.
        var stock = page.StockInfo.ToDictionary(it => it.ProductInstanceId);
        // Each hit's availability is looked up by instance id in the stock dictionary built above.
        // ToDictionary throws if the page repeats an instance id.
        return page.Entries.Select(it =>
        {
            // Null or blank parts are left out of the label. For example, Identifier "A1" with no
            // instance name, product name "Drill" and serial "X9" gives "A1 Drill (X9)". With a
            // blank serial it gives "A1 Drill".
            var product = new OrderInstanceOption(
                it.Id,
                it.ProductId,
                it.VariantId,
                string.Join(" ", new[] { it.Identifier, it.DisplayName ?? it.Product?.DisplayName, string.IsNullOrWhiteSpace(it.SerialNumber) ? null : $"({it.SerialNumber})" }.Where(text => !string.IsNullOrWhiteSpace(text))));

            // The lifted comparison is false when the instance has no stock entry, so only a total
            // above zero marks the hit as available.
            return new CostInstanceHit(product, stock.GetValueOrDefault(it.Id)?.AvailableCountTotal > 0);
        }).ToList();
    }

    /// <summary>
    /// Lists up to 50 instances whose current owner is the customer. No sold-state filter is
    /// applied, so both sold and unsold instances appear.
    /// </summary>
    private async Task<IReadOnlyList<OrderInstanceOption>> FetchCustomerInstancesAsync(int customerId)
        => await _session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().GetProductInstancePageAsync(new GetProductInstancePageRequest
            {
                Offset = 0,
                Count = 50,
                CurrentOwnerActorIds = new List<int> { customerId }.ToOptional<IList<int>>()
            })).UnwrapValue();

            return page.Entries.Select(it => new OrderInstanceOption(
                    it.Id,
                    it.ProductId,
                    it.VariantId,
                    string.Join(" ", new[] { it.Identifier, it.DisplayName ?? it.Product?.DisplayName, string.IsNullOrWhiteSpace(it.SerialNumber) ? null : $"({it.SerialNumber})" }.Where(text => !string.IsNullOrWhiteSpace(text)))))
                .ToList();
        }, "CustomerInstancesAsync");

    private async Task<IReadOnlyList<OrderInstanceOption>> FetchVariantInstancesAsync(int productId, int? variantId)
    {
        var items = await _session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().GetProductInstancePageAsync(new GetProductInstancePageRequest
            {
                Offset = 0,
                Count = UserPageSize,
                ProductIds = new List<int> { productId }.ToOptional<IList<int>>(),
                IsSoldStates = new List<ProductInstanceIsSoldState> { ProductInstanceIsSoldState.NotSold }.ToOptional<IList<ProductInstanceIsSoldState>>()
            })).UnwrapValue();

            // The variant filter runs here in memory, within the first UserPageSize unsold
            // instances of the product. A null variantId keeps every entry. These labels carry
            // only the identifier and the serial, without a display name.
            return page.Entries.Where(it => variantId is null || it.VariantId == variantId.Value).Select(it => new OrderInstanceOption(
                    it.Id,
                    it.ProductId,
                    it.VariantId,
                    string.Join(" ", new[] { it.Identifier, string.IsNullOrWhiteSpace(it.SerialNumber) ? null : $"({it.SerialNumber})" }.Where(text => !string.IsNullOrWhiteSpace(text)))))
                .ToList();
        });

        return items;
    }
}
