/*
 * Handles goods receipts on purchase deliveries for an offline point of sale. Deliveries and open
 * purchase orders are read through the session's remote calls, and each delivery is flattened into
 * a ReceiptView cached under "receipt". Header, payer, line, order and state changes go straight
 * to the remote service, and each is followed by FetchAsync, which re-reads and re-caches the
 * receipt. Scans, quantities, sales prices, serial numbers, instances and extra lines are only
 * staged as a ReceivingCount under "receiving". SaveCount and PutInStock turn staged work into
 * journal entries that carry the receipt's state as a precondition, and SaveCount then clears the
 * staged count.
 */
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Actors.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using CurrencyInfo = Qualara.Financial.Web.ServiceClients.CurrencyInfo;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Receiving;

/// <summary>
/// Goods receipt on Misavia purchase deliveries: cached receipts, staged counts and journaled changes.
/// </summary>
public sealed class GoodsReceiptService(SaperaSession session, LocalCache cache, ChangeJournal journal)
{
    /// <summary>
    /// Journal kind for a saved count. It is paired with EntityKey, so the entries of one receipt
    /// can be found by OpenChanges.
    /// </summary>
    public const string ReceiveKind = "receipt.receive";

    /// <summary>
    /// Journal kind for the single in-stock action written by PutInStock.
    /// </summary>
    public const string InStockKind = "receipt.instock";

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reads. Every cache payload and
    /// journal payload here uses these options, and Read&lt;T&gt; reads with them too, so payloads
    /// round-trip.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Shared "nothing staged" value. Count returns it when the cache has no entry, and Save(id,
    /// Empty) clears a receipt. Every editing method copies Received, Extra or the other maps into
    /// new collections before changing them, so this instance is never altered.
    /// </summary>
    private static readonly ReceivingCount Empty = new(new Dictionary<int, decimal>(), []);

    /// <summary>
    /// Cache list holding the keys of the open receipts. OverviewAsync replaces it wholesale, and
    /// the two create methods append to it.
    /// </summary>
    private const string OpenList = "receipts.open";

    /// <summary>
    /// Cap on the archive. With ArchivePage it gives at most five page requests: offsets 0, 100,
    /// 200, 300 and 400.
    /// </summary>
    private const int ArchiveSize = 500;

    private const int ArchivePage = 100;

    /// <summary>The organizational unit's setting for updating products on delivery changes.</summary>
    public async Task<bool> UpdatesProductsOnChangesAsync(int organizationalUnitId)
    {
        // Any MisaviaCallException from the settings call is reported as false. A failed lookup is
        // therefore indistinguishable from the setting being off.
        try
        {
            // Reads the single setting at the organizational unit's level, and unwraps the result
            // inside the session call.
            var values = await session.CallAsync(clients => clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
            {
                CategorySystemName = "PurchaseDeliveryCategory", SettingSystemNames = ["PurchaseDeliveryUpdateProductOnDeliveryChangesSetting"],
                LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" },
            }).UnwrapValueAsync(), nameof(UpdatesProductsOnChangesAsync));
            // No value returned, or a null BoolValue, also counts as false.
            return values.FirstOrDefault()?.BoolValue ?? false;
        }
        catch (MisaviaCallException)
        {
            return false;
        }
    }

    /// <summary>
    /// Optionally refreshes from the remote service, then always builds the overview from the
    /// cache. Offline, it shows whatever was last stored.
    /// </summary>
    public async Task<ReceivingOverview> OverviewAsync(bool refresh)
    {
        // Refresh needs both the flag and a login. Without a login the method serves the cache
        // only.
        if (refresh && session.Login is { } login)
        {
            try
            {
                // First 50 draft or processed deliveries of the login's unit, loaded with their
                // items so StoreAsync can build lines.
                var deliveries = await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesPageAsync(
                    new GetPurchaseDeliveriesPageRequest
                    {
                        Offset = 0, Count = 50, OrganizationalUnitIds = new List<int> { login.OrganizationalUnitId }.ToOptionalIList(),
                        States = new List<PurchaseDeliveryState> { PurchaseDeliveryState.Draft, PurchaseDeliveryState.Processed }.ToOptionalIList(),
                        PropertiesToLoad = PurchaseDeliveryProperties.Basic | PurchaseDeliveryProperties.Items,
                    }).UnwrapValueAsync(), nameof(OverviewAsync));
                foreach (var delivery in deliveries.Entries)
                {
                    // StoreAsync makes one remote call per distinct linked purchase order. A
                    // refresh therefore costs one call per delivery's orders on top of the page
                    // call.
                    await StoreAsync(delivery);
                }
                // Overwrites the open list with exactly this page. Receipts that left draft or
                // processed drop out of the list, but their "receipt" cache entries stay and Get
                // still finds them.
                cache.PutList(OpenList, [.. deliveries.Entries.Select(it => Key(it.Id))]);

                // Open orders: state Ordered, with no delivery yet or only partly delivered.
                // Capped at 50.
                var orders = await session.CallAsync(clients => clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrdersPageAsync(
                    new GetPurchaseOrdersPageRequest
                    {
                        Offset = 0, Count = 50, OrganizationalUnitIds = new List<int> { login.OrganizationalUnitId }.ToOptionalIList(),
                        PurchaseOrderStates = new List<PurchaseOrderState> { PurchaseOrderState.Ordered }.ToOptionalIList(),
                        PurchaseOrderDeliveryStates = new List<PurchaseOrderDeliveryState> { PurchaseOrderDeliveryState.None, PurchaseOrderDeliveryState.PartlyDelivered }.ToOptionalIList(),
                    }).UnwrapValueAsync(), nameof(OverviewAsync));
                var toReceive = orders.Entries.Select(it => new OrderToReceive(it.Id, it.Identifier, it.Supplier?.FullName, it.Subject, it.OrderedDate, it.DeliveryState)).ToList();
                // Stored as a single JSON payload, so the order list is replaced as a whole.
                cache.Put("purchaseorders", "open", JsonSerializer.Serialize(toReceive, Json));
            }
            catch (OfflineException) { }
        }

        // An OfflineException in the middle is swallowed. Deliveries already stored, and the new
        // open list if it was reached, stay updated, while the cached order list keeps its older
        // value.
        var cachedList = cache.GetList(OpenList);
        // Keys come from Key, so they parse as invariant integers. A key whose receipt entry is
        // missing makes Get return null, and OfType drops that key.
        var open = (cachedList?.Keys ?? []).Select(key => Get(int.Parse(key, CultureInfo.InvariantCulture))).OfType<ReceiptView>().ToList();
        var payload = cache.Get("purchaseorders", "open");
        // No cached order payload gives an empty list rather than an error.
        var openOrders = payload is null
            ? [] : JsonSerializer.Deserialize<List<OrderToReceive>>(payload.Payload, Json) ?? [];
        // FetchedAt is null when the open list was never cached.
        return new ReceivingOverview(open, openOrders, cachedList?.FetchedAt);
    }

    /// <summary>
    /// Up to the newest 500 deliveries of the organizational unit, read page by page straight
    /// from Misavia and not cached.
    /// </summary>
    public async Task<IReadOnlyList<ReceiptArchiveRow>> ArchiveAsync()
    {
        // No login means an empty archive, without any remote call.
        if (session.Login is not { } login)
        {
            return [];
        }
        var deliveries = new List<PurchaseDelivery>();
        for (var offset = 0; offset < ArchiveSize; offset += ArchivePage)
        {
            // Copy of the offset for this pass, so the request lambda captures a value fixed for
            // this page.
            var start = offset;
            var page = await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveriesPageAsync(
                new GetPurchaseDeliveriesPageRequest
                {
                    Offset = start, Count = ArchivePage,
                    OrganizationalUnitIds = new List<int> { login.OrganizationalUnitId }.ToOptionalIList(),
                    PropertiesToLoad = PurchaseDeliveryProperties.Basic | PurchaseDeliveryProperties.Items,
                    SortInfo = [new PurchaseDeliverySortInfo { Property = PurchaseDeliverySortProperty.Identifier, SortDirection = SortDirection.Descending }],
                }).UnwrapValueAsync(), nameof(ArchiveAsync));
            deliveries.AddRange(page.Entries);
            // A short page means the end was reached. Example: 230 deliveries give pages of 100,
            // 100 and 30, and the loop stops after the third request.
            if (page.Entries.Count < ArchivePage) { break; }
        }
        // Each row joins the distinct order identifiers of its items with commas. The row's
        // CreatedAt is filled from the delivery's ModifiedAt, and the final order is by that value
        // descending. Rows without CreatedInfo have a null value, which sorts last in descending
        // order.
        return [.. deliveries.Select(it => new ReceiptArchiveRow(
            it.Id, it.Identifier, it.State, it.Supplier?.FullName, it.SupplierReference,
            string.Join(", ", (it.PurchaseDeliveryItems ?? []).Select(item => item.PurchaseOrderItemReference?.PurchaseOrderIdentifier).OfType<string>().Distinct()),
            it.Subject, it.DeliveryDate, it.CreatedInfo?.ModifiedAt, it.TotalAmount)).OrderByDescending(it => it.CreatedAt)];
    }

    /// <summary>
    /// Cache-only read. It returns null for a receipt that was never stored.
    /// </summary>
    public ReceiptView? Get(int receiptId)
        => cache.Get("receipt", Key(receiptId)) is { } entry ? JsonSerializer.Deserialize<ReceiptView>(entry.Payload, Json) : null;

    /// <summary>
    /// Only the staged count is reset after the discard. The cached receipt and its place in the
    /// open list stay until the next refresh or fetch.
    /// </summary>
    public async Task DiscardAsync(int receiptId)
    {
        await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().DiscardPurchaseDeliveryAsync(
            new DiscardPurchaseDeliveryCommand { PurchaseDeliveryId = receiptId }).UnwrapValueAsync(), nameof(DiscardAsync));
        Save(receiptId, Empty);
    }

    /// <summary>
    /// Sends the state command and then re-reads, so the cache reflects the new state.
    /// </summary>
    public async Task<ReceiptView?> MoveToDraftAsync(int receiptId)
    {
        await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().MovePurchaseDeliveryToDraftAsync(
            new MovePurchaseDeliveryToDraftCommand { PurchaseDeliveryId = receiptId }).UnwrapValueAsync(), nameof(MoveToDraftAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>
    /// Same pattern as MoveToDraftAsync: command first, then FetchAsync to refresh the cached view.
    /// </summary>
    public async Task<ReceiptView?> RemoveFromStockAsync(int receiptId)
    {
        await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().RemovePurchaseDeliveryFromStockAsync(
            new RemovePurchaseDeliveryFromStockCommand { PurchaseDeliveryId = receiptId }).UnwrapValueAsync(), nameof(RemoveFromStockAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>
    /// Same command-then-fetch pattern. The refreshed view derives IsFullyInvoiced from the
    /// delivery's invoice state.
    /// </summary>
    public async Task<ReceiptView?> MarkFullyInvoicedAsync(int receiptId)
    {
        await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().MarkPurchaseDeliveryFullyInvoicedAsync(
            new MarkPurchaseDeliveryFullyInvoicedCommand { PurchaseDeliveryId = receiptId }).UnwrapValueAsync(), nameof(MarkFullyInvoicedAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>The purchase invoices a delivery is recorded on. A delivery can be a line on several.</summary>
    public async Task<IReadOnlyList<(string Identifier, PurchaseInvoiceState State)>> InvoicesAsync(int receiptId)
    {
        // Single remote lookup, reduced to identifier and state pairs. Nothing is cached, so this
        // needs a connection.
        return await session.CallAsync(async clients =>
        {
            var invoices = (await clients.Resolve<IPurchaseInvoiceApiServiceAsyncClient>().GetPurchaseInvoicesByPurchaseDeliveryAsync(
                new GetPurchaseInvoicesByPurchaseDeliveryRequest { PurchaseDeliveryId = receiptId, PropertiesToLoad = PurchaseInvoiceProperties.Basic }).UnwrapValueAsync())!;
            return invoices.Select(it => (it.Identifier, it.State)).ToList();
        }, nameof(InvoicesAsync));
    }

    /// <summary>
    /// Reloads one delivery with its items and rebuilds its cached view through StoreAsync. The
    /// mutating methods in this class end with this call.
    /// </summary>
    public async Task<ReceiptView?> FetchAsync(int receiptId)
    {
        var delivery = await session.CallAsync(async clients => (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveryAsync(
            new GetPurchaseDeliveryRequest { Id = receiptId, PropertiesToLoad = PurchaseDeliveryProperties.Basic | PurchaseDeliveryProperties.Items }).UnwrapValueAsync()).GetValueOrDefault(), nameof(FetchAsync));
        // A delivery Misavia no longer returns gives null, and the cached entry is left as it
        // was.
        return delivery is null ? null : await StoreAsync(delivery);
    }

    /// <summary>Creates a receipt from the selected order.</summary>
    public async Task<ReceiptCreation> CreateFromOrderAsync(OrderToReceive order)
    {
        // A new UniqueId is generated on every call, so calling again sends a request with a
        // different id.
        var created = await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().CreatePurchaseDeliveryBasedOnPurchaseOrderAsync(
            new CreatePurchaseDeliveryBasedOnPurchaseOrderCommand { PurchaseOrderId = order.Id, UniqueId = Guid.NewGuid().ToOptional() }).UnwrapValueAsync(), nameof(CreateFromOrderAsync));
        // A non-success result code comes back as an error message carrying the code, not as an
        // exception.
        if (created.Code != CreatePurchaseDeliveryBasedOnPurchaseOrderResultCode.Success)
        {
            return new ReceiptCreation(null, $"Misavia kunne ikke oprette modtagelsen ({created.Code})");
        }
        // The open list gets the new id only if the fetch returned a view. A null view still
        // returns as a creation without an error.
        var view = await FetchAsync(created.Id);
        if (view is not null)
        {
            // Appends to the existing keys, so the new receipt appears in the offline overview
            // before the next refresh.
            cache.PutList(OpenList, [.. cache.GetList(OpenList)?.Keys ?? [], Key(view.Id)]);
        }
        return new ReceiptCreation(view, null);
    }

    /// <summary>Name search for the supplier (any actor with the supplier role), capped at twenty rows.</summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> SuppliersAsync(string text)
    {
        return await session.CallAsync(async clients =>
        {
            // First 20 actors with the supplier role that match the trimmed text.
            var actors = (await clients.Resolve<IActorApiServiceAsyncClient>().GetActorsPageAsync(
                new GetActorsPageRequest
                {
                    Offset = 0, Count = 20, RoleSystemName = "Supplier".ToOptional(), SearchPattern = text.Trim().ToOptional(), PropertiesToLoad = ActorProperties.None,
                }).UnwrapValueAsync()).Entries;
            // Actors without text are shown as "#" followed by their id.
            return actors.Select(it => (it.Id, it.ActorText ?? $"#{it.Id}")).ToList();
        }, nameof(SuppliersAsync));
    }

    /// <summary>A blank receipt with only a supplier.</summary>
    public async Task<ReceiptCreation> CreateBlankAsync(int supplierId, string supplierName)
    {
        // No login: returns a message and makes no call, because the unit id comes from the login.
        if (session.Login is not { } login)
        {
            return new ReceiptCreation(null, "Log ind for at oprette en modtagelse.");
        }
        // Supplier is set by a model update inside the create command itself, so the receipt never
        // exists without one.
        var created = await session.CallAsync(clients => clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().CreatePurchaseDeliveryAsync(
            new CreatePurchaseDeliveryCommand
            {
                OrganizationalUnitId = login.OrganizationalUnitId.ToOptional(), UniqueId = Guid.NewGuid().ToOptional(),
                ModelUpdates = [new SetPurchaseDeliverySupplierModelUpdate { Actor = new Optional<ActorDescriptor?> { Value = new ActorDescriptor { ActorId = supplierId, FullName = supplierName } } }],
            }).UnwrapValueAsync(), nameof(CreateBlankAsync));
        // Same error handling and open-list update as CreateFromOrderAsync.
        if (created.Code != CreatePurchaseDeliveryResultCode.Success)
        {
            return new ReceiptCreation(null, $"Misavia kunne ikke oprette modtagelsen ({created.Code})");
        }
        var view = await FetchAsync(created.Id);
        if (view is not null)
        {
            cache.PutList(OpenList, [.. cache.GetList(OpenList)?.Keys ?? [], Key(view.Id)]);
        }
        return new ReceiptCreation(view, null);
    }

    /// <summary>The account's currencies with the default first.</summary>
    public async Task<IReadOnlyList<(int Id, string IsoCode)>> CurrenciesAsync()
        => await session.CallAsync(async clients =>
        {
            // Every currency of the account, unwrapped from the list result.
            var currencies = (await clients.Resolve<ICurrencyApiServiceAsyncClient>()
                .GetCurrenciesAsync(new GetCurrenciesRequest()))
                .UnwrapValues();
            // Default currency first (true sorts before false when descending), then ISO codes
            // compared ordinally.
            return currencies.OrderByDescending(it => it.IsDefault).ThenBy(it => it.IsoCode, StringComparer.Ordinal)
                .Select(it => (it.Id, it.IsoCode)).ToList();
        }, nameof(CurrenciesAsync));

    /// <summary>
    /// Updates the header in one remote update, and adds a currency change only when one is needed.
    /// </summary>
    public async Task<ReceiptView?> SaveHeaderAsync(int receiptId, string? supplierReference, DateTimeOffset? deliveryDate, int? currencyId = null)
    {
        await session.CallAsync(async clients =>
        {
            var updates = new List<IModelUpdateContract<PurchaseDelivery>>
            {
                new ChangePurchaseDeliveryModelUpdate
                {
                    // Blank or whitespace clears the reference, and other text is trimmed.
                    // DeliveryDate is always sent, so passing null clears it.
                    SupplierReference = new Optional<string?> { Value = string.IsNullOrWhiteSpace(supplierReference) ? null : supplierReference.Trim() },
                    DeliveryDate = new Optional<DateTimeOffset?> { Value = deliveryDate },
                },
            };
            // Compared with the cached receipt. If the receipt is not cached, Get is null and any
            // given currency counts as a change.
            if (currencyId is { } changedCurrencyId && changedCurrencyId != Get(receiptId)?.CurrencyId)
            {
                // Looks up the chosen currency only to learn whether it is the default.
                var currencies = await clients.Resolve<ICurrencyApiServiceAsyncClient>().GetCurrenciesAsync(new GetCurrenciesRequest { Ids = (new List<int> { changedCurrencyId }).ToOptionalIList() });
                var currency = currencies.UnwrapValues().FirstOrDefault();
                // The default currency is sent with a fixed rate of 100. Any other currency takes
                // today's rate from Misavia. If no rate is found, the save throws and nothing is
                // updated.
                decimal? rate = 100m;
                // A currency the lookup did not return also takes the exchange-rate path, since
                // its IsDefault is not true.
                if (currency?.IsDefault != true)
                {
                    var exchangeRate = await clients.Resolve<ICurrencyConvertApiServiceAsyncClient>().GetExchangeRateForDateAsync(
                        new GetExchangeRateForDateRequest { Date = DateTimeOffset.Now, ForeignCurrencyId = changedCurrencyId }).UnwrapValueAsync();
                    // A failed rate result becomes null, and the throw inside the initializer
                    // below then aborts before any update is sent.
                    rate = exchangeRate.IsSuccess() ? exchangeRate.UnwrapValue().Rate : null;
                }
                updates.Add(new ChangePurchaseDeliveryCurrencyModelUpdate
                {
                    Currency = new CurrencyInfo { CurrencyId = changedCurrencyId, Rate = rate ?? throw new InvalidOperationException("Misavia har ingen kurs for valutaen i dag") },
                });
            }

            // Header fields and the currency change go in one command, so they apply together.
            return (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().UpdatePurchaseDeliveryAsync(
                new UpdatePurchaseDeliveryCommand { EntityId = receiptId, ModelUpdates = updates }).UnwrapValueAsync())!;
        }, nameof(SaveHeaderAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>
    /// "Leveret fra": the actor paying for the delivery, kept apart from the receipt's own supplier.
    /// </summary>
    public async Task<ReceiptView?> SetOtherPayerAsync(int receiptId, int? supplierId, string? supplierName)
    {
        // A null supplierId clears the other payer. A null name with an id is sent as an empty
        // string.
        await session.CallAsync(async clients => (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().UpdatePurchaseDeliveryAsync(
            new UpdatePurchaseDeliveryCommand
            {
                EntityId = receiptId,
                ModelUpdates =
                [
                    new SetPurchaseDeliverySupplierModelUpdate
                    {
                        OtherPayer = new Optional<ActorDescriptor?> { Value = supplierId is { } id ? new ActorDescriptor { ActorId = id, FullName = supplierName ?? "" } : null },
                    },
                ],
            }).UnwrapValueAsync())!, nameof(SetOtherPayerAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>The stock locations of an organizational unit, the default first.</summary>
    public async Task<IReadOnlyList<(int Id, string Name)>> LocationsAsync(int organizationalUnitId)
    {
        return await session.CallAsync(async clients =>
        {
            // Locations of one organizational unit, unwrapped with the null-forgiving operator.
            var locations = (await clients.Resolve<IProductLocationApiServiceAsyncClient>().GetProductLocationsByOrganizationalUnitIdsAsync(
                new GetProductLocationsByOrganizationalUnitIdsRequest { OrganizationalUnitIds = new List<int> { organizationalUnitId } }).UnwrapValueAsync())!;
            // Default location first, then by display name ignoring case under the current
            // culture.
            return locations.OrderByDescending(it => it.IsDefault)
                .ThenBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
                .Select(it => (it.Id, it.DisplayName)).ToList();
        }, nameof(LocationsAsync));
    }

    /// <summary>
    /// Orders from the same supplier not yet on this receipt, with items to deliver – what the
    /// ADD option picks from. Excluded here so the list shows only what is still pickable.
    /// </summary>
    public async Task<IReadOnlyList<OrderToReceive>> OrdersToAddAsync(int receiptId)
    {
        // Loads the delivery first, because both the supplier and the already-linked orders come
        // from it.
        return await session.CallAsync(async clients =>
        {
            var delivery = await DeliveryWithItemsAsync(clients, receiptId);
            // A receipt without a supplier actor offers nothing to add.
            if (delivery.Supplier?.ActorId is not { } supplierId)
            {
                return [];
            }
            // Order ids already on the receipt. ExcludeIds is left out entirely when there are
            // none.
            var onReceipt = (delivery.PurchaseDeliveryItems ?? []).Select(it => it.PurchaseOrderItemReference?.PurchaseOrderId).OfType<int>().Distinct().ToList();
            var page = (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrdersPageAsync(
                new GetPurchaseOrdersPageRequest
                {
                    Offset = 0, Count = 50, SupplierActorId = supplierId.ToOptional(), ExcludeIds = onReceipt.Count == 0 ? null : onReceipt.ToOptionalIList(),
                    PurchaseOrderStates = new List<PurchaseOrderState> { PurchaseOrderState.Ordered }.ToOptionalIList(),
                    PurchaseOrderDeliveryStates = new List<PurchaseOrderDeliveryState> { PurchaseOrderDeliveryState.None, PurchaseOrderDeliveryState.PartlyDelivered }.ToOptionalIList(),
                    HasItems = true.ToOptional(),
                }).UnwrapValueAsync())!;
            // First 50 matching orders, mapped to the same shape OverviewAsync caches.
            return page.Entries.Select(it => new OrderToReceive(it.Id, it.Identifier, it.Supplier?.FullName, it.Subject, it.OrderedDate, it.DeliveryState)).ToList();
        }, nameof(OrdersToAddAsync));
    }

    /// <summary>
    /// Adds the orders' items still to be delivered and not yet on the receipt. Items that need an
    /// instance picked per unit get one line for each unit.
    /// </summary>
    public async Task<ReceiptView?> AddOrdersAsync(int receiptId, IReadOnlyList<int> orderIds)
    {
        // Builds every new line into one update command, then re-reads the receipt.
        await session.CallAsync(async clients =>
        {
            var delivery = await DeliveryWithItemsAsync(clients, receiptId);
            // Matches on order item ids rather than order ids, so re-adding a partly added order
            // adds only its missing items.
            var onReceipt = (delivery.PurchaseDeliveryItems ?? [])
                .Select(it => it.PurchaseOrderItemReference?.PurchaseOrderItemId).OfType<int>().ToHashSet();
            var ordersPage = (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrdersByIdsAsync(
                new GetPurchaseOrdersByIdsRequest { Ids = orderIds.ToList(), PropertiesToLoad = PurchaseOrderProperties.PurchaseOrderItems }).UnwrapValueAsync())!;
            // Orders the service did not return come back without a value and are dropped.
            var orders = ordersPage.Select(it => it.GetValueOrDefault()).OfType<PurchaseOrder>().ToList();

            var updates = new List<IModelUpdateContract<PurchaseDelivery>>();
            // New lines are numbered after the highest existing Order. Example: existing orders 1
            // to 3 and two new items give 4 and 5.
            var order = (delivery.PurchaseDeliveryItems ?? []).Select(it => it.Order).DefaultIfEmpty().Max();
            foreach (var purchaseOrder in orders)
            {
                // Items go in their order's sequence, with the item id breaking ties, so the line
                // numbers are stable.
                foreach (var orderItem in (purchaseOrder.PurchaseOrderItems ?? []).OrderBy(it => it.Order).ThenBy(it => it.Id))
                {
                    // Delivered beyond the ordered quantity clamps to 0, and such items are
                    // skipped like those already on the receipt.
                    var remaining = Math.Max(0, orderItem.Quantity - orderItem.DeliveredQuantity);
                    if (remaining == 0 || onReceipt.Contains(orderItem.Id))
                    {
                        continue;
                    }
                    // Items needing one instance per line are split by unit. Example: 3 remaining
                    // give three lines of quantity 1, and other items give a single line.
                    var serialTracked = orderItem.InventoryItemData.IsProductInstanceRequired &&
                                        orderItem.InventoryItemData.InstanceRequirement == InstanceRequirementOnPurchaseKind.OneInstancePerLine;
                    // The cast truncates a fractional remainder.
                    var units = serialTracked ? (int)remaining : 1;
                    for (var unit = 0; unit < units; unit++)
                    {
                        // Quantity is left unset on unsplit lines. InventoryItemData is converted
                        // from the order item's type by a JSON round-trip with default serializer
                        // options, so it depends on the two types sharing property names.
                        updates.Add(new CreatePurchaseDeliveryItemModelUpdate
                        {
                            Uuid = Guid.NewGuid().ToOptional(), Order = (++order).ToOptional(),
                            Quantity = serialTracked ? 1m.ToOptional() : null,
                            Price = orderItem.Price, SalesPrice = new() { Value = orderItem.SalesPrice },
                            Location = orderItem.Location?.ToOptional(), IsExemptVat = orderItem.IsExemptVat.ToOptional(), Remark = new() { Value = orderItem.Remark },
                            SaleItemReference = orderItem.SaleItemReference?.ToOptional(),
                            PurchaseOrderItemReference = new PurchaseOrderItemReference
                            {
                                PurchaseOrderId = purchaseOrder.Id, PurchaseOrderIdentifier = purchaseOrder.Identifier, PurchaseOrderItemId = orderItem.Id,
                            }.ToOptional(),
                            InventoryItemData = JsonSerializer.Deserialize<PurchaseDeliveryItemInventoryData>(JsonSerializer.Serialize(orderItem.InventoryItemData)),
                        });
                    }
                }
            }
            // Nothing to add skips the update, but the receipt is still re-fetched.
            if (updates.Count == 0)
            {
                return true;
            }
            await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().UpdatePurchaseDeliveryAsync(
                new UpdatePurchaseDeliveryCommand { EntityId = receiptId, ModelUpdates = updates }).UnwrapValueAsync();
            return true;
        }, nameof(AddOrdersAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>
    /// Loads only the delivery's items and throws when the delivery is gone, so its callers fail
    /// inside the session call instead of working on null.
    /// </summary>
    private static async Task<PurchaseDelivery> DeliveryWithItemsAsync(IAppContainer clients, int receiptId)
    {
        var delivery = (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().GetPurchaseDeliveryAsync(
            new GetPurchaseDeliveryRequest { Id = receiptId, PropertiesToLoad = PurchaseDeliveryProperties.Items })
            .UnwrapValueAsync()).GetValueOrDefault();
        return delivery ?? throw new InvalidOperationException(Texts.L("Modtagelsen findes ikke længere i Misavia"));
    }

    /// <summary>Line note – saved straight to Misavia like the location.</summary>
    public async Task<ReceiptView?> SetLineRemarkAsync(int receiptId, int lineId, string? remark)
    {
        // Blank remarks clear the line note, and others are trimmed, as in the header.
        await session.CallAsync(async clients => (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().UpdatePurchaseDeliveryAsync(
            new UpdatePurchaseDeliveryCommand
            {
                EntityId = receiptId,
                ModelUpdates = [new ChangePurchaseDeliveryItemModelUpdate { ItemId = lineId, Remark = new Optional<string?> { Value = string.IsNullOrWhiteSpace(remark) ? null : remark.Trim() } }],
            }).UnwrapValueAsync())!, nameof(SetLineRemarkAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>
    /// The location is sent as a full descriptor with the unit and display name, so the refreshed
    /// line shows the name without another lookup.
    /// </summary>
    public async Task<ReceiptView?> SetLineLocationAsync(int receiptId, int lineId, int organizationalUnitId, int locationId, string locationName)
    {
        await session.CallAsync(async clients => (await clients.Resolve<IPurchaseDeliveryApiServiceAsyncClient>().UpdatePurchaseDeliveryAsync(
            new UpdatePurchaseDeliveryCommand
            {
                EntityId = receiptId,
                ModelUpdates = [new ChangePurchaseDeliveryItemModelUpdate
                {
                    ItemId = lineId,
                    Location = new StockLocation { LocationId = locationId, OrganizationalUnitId = organizationalUnitId, DisplayName = locationName }.ToOptional(),
                }],
            }).UnwrapValueAsync())!, nameof(SetLineLocationAsync));
        return await FetchAsync(receiptId);
    }

    /// <summary>
    /// A missing entry, or a payload that deserializes to null, yields the shared Empty count.
    /// </summary>
    public ReceivingCount Count(int receiptId)
        => cache.Get("receiving", Key(receiptId)) is { } entry ? JsonSerializer.Deserialize<ReceivingCount>(entry.Payload, Json) ?? Empty : Empty;

    /// <summary>One scan: known lines count up, newly found products register as extra.</summary>
    public ReceivingCount Receive(ReceiptView receipt, MobileProduct product, decimal quantity = 1m)
    {
        // Read, copy, change, save. The cached count is replaced as a whole by Save.
        var count = Count(receipt.Id);
        var received = new Dictionary<int, decimal>(count.Received);
        var extra = count.Extra.ToList();

        // The first line with the same product and variant wins. A null variant matches only a
        // line whose variant is also null.
        var line = receipt.Lines.FirstOrDefault(it => it.ProductId == product.ProductId && it.VariantId == product.VariantId);
        if (line is not null)
        {
            // Counts up from the staged value, not from the line's own quantity. Example: a line
            // with quantity 5 and nothing staged becomes 1 after one scan.
            received[line.Id] = received.GetValueOrDefault(line.Id) + quantity;
        }
        else
        {
            // Repeated scans of the same unknown product add to one extra line rather than
            // creating duplicates.
            var existing = extra.FindIndex(it => it.ProductId == product.ProductId && it.VariantId == product.VariantId);
            if (existing >= 0)
            {
                // Records are replaced with a "with" copy, since the list holds immutable entries.
                extra[existing] = extra[existing] with { Quantity = extra[existing].Quantity + quantity };
            }
            else
            {
                // The new Guid is the extra line's handle for SetExtra, since it has no Misavia
                // id yet.
                extra.Add(new ExtraLine(Guid.NewGuid(), product.ProductId, product.VariantId, product.Name, product.Identifier, quantity));
            }
        }
        // The staged count is saved and returned, so the caller can show it without reading again.
        return Save(receipt.Id, new ReceivingCount(received, extra));
    }

    public ReceivingCount SetReceived(int receiptId, int lineId, decimal? quantity)
    {
        // Same read, copy and save pattern as Receive.
        var count = Count(receiptId);
        var received = new Dictionary<int, decimal>(count.Received);
        if (quantity is { } value)
        {
            // Negative input is clamped to 0, so a line can be staged as received nothing.
            received[lineId] = Math.Max(0, value);
        }
        else
        {
            // Null removes the staged value, and the line then falls back to its own quantity in
            // the Missing checks and in SaveCount.
            received.Remove(lineId);
        }
        return Save(receiptId, count with { Received = received });
    }

    /// <summary>
    /// Reads the count twice. A quantity of 0 or less removes the extra line, and an unknown uuid
    /// leaves the list unchanged.
    /// </summary>
    public ReceivingCount SetExtra(int receiptId, Guid uuid, decimal quantity) => Save(receiptId, Count(receiptId) with
    {
        Extra = Count(receiptId).Extra.Select(it => it.Uuid == uuid ? it with { Quantity = quantity } : it).Where(it => it.Quantity > 0).ToList(),
    });

    /// <summary>
    /// Sales price for a line, staged with the count and sent when the count is saved.
    /// Saving the value already on the line removes the staged entry.
    /// </summary>
    public ReceivingCount SetSalesPrice(ReceiptView receipt, int lineId, decimal price)
    {
        var count = Count(receipt.Id);
        // Copies the staged prices into a new dictionary, or starts empty when none are staged.
        var prices = count.SalesPrices?.ToDictionary() ?? [];
        // For an unknown line id the comparison is false, so the price is staged anyway.
        if (receipt.Lines.FirstOrDefault(it => it.Id == lineId)?.SalesPrice == price)
        {
            prices.Remove(lineId);
        }
        else
        {
            prices[lineId] = price;
        }
        return Save(receipt.Id, count with { SalesPrices = prices });
    }

    /// <summary>
    /// Asks Misavia to generate a batch of product instances for the product and returns their
    /// serial numbers, or their identifiers where no serial number is set.
    /// </summary>
    public async Task<IReadOnlyList<string>> GenerateSerialNumbersAsync(int productId, int count)
    {
        // A single generate command for the given count, unwrapped inside the session call.
        return await session.CallAsync(async clients =>
        {
            var instances = (await clients.Resolve<IProductInstanceApiServiceAsyncClient>().GenerateProductInstancesAsync(
                new GenerateProductInstancesCommand { ProductId = productId, Count = count }).UnwrapValueAsync()).Instances ?? [];
            // Falls back to the identifier when the serial number is blank. Entries blank in both
            // are dropped, so the result can be shorter than count.
            return instances.Select(it => string.IsNullOrWhiteSpace(it.SerialNumber) ? it.Identifier : it.SerialNumber).Where(it => !string.IsNullOrWhiteSpace(it)).ToList();
        }, nameof(GenerateSerialNumbersAsync));
    }

    /// <summary>
    /// The product's existing instances in Misavia, narrowed to the variant and an optional
    /// search text, with their stock status.
    /// </summary>
    public async Task<IReadOnlyList<ReceiptInstance>> InstancesAsync(int productId, int? variantId, string? search)
    {
        // First 50 instances of the product. The variant filter below runs after this cap, so
        // fewer may show even when more exist.
        var page = await session.CallAsync(clients => clients.Resolve<IProductInstanceApiServiceAsyncClient>().GetProductInstancePageAsync(
            new GetProductInstancePageRequest
            {
                Offset = 0, Count = 50, ProductIds = new List<int> { productId }.ToOptionalIList(),
                SearchPattern = string.IsNullOrWhiteSpace(search) ? null : search.Trim().ToOptional(),
                PropertiesToLoad = ProductInstancePageProperties.Default.ToOptional(),
            }).UnwrapValueAsync(), nameof(InstancesAsync));
        // Stock info keyed by instance id, so each entry can look up its availability.
        var stock = (page.StockInfo ?? []).ToDictionary(it => it.ProductInstanceId);
        // Instances without a variant are kept for any variant, and so are all instances when no
        // variant is given.
        return page.Entries.Where(it => variantId is null || it.VariantId is null || it.VariantId == variantId).Select(it =>
        {
            // Joins the identifier, serial number and display name, skipping blanks and repeats.
            // Example: identifier "A1", blank serial and name "A1" give "A1".
            var label = string.Join(" - ", new[] { it.Identifier, string.IsNullOrWhiteSpace(it.SerialNumber) ? null : it.SerialNumber, string.IsNullOrWhiteSpace(it.DisplayName) ? null : it.DisplayName }
                .Where(part => !string.IsNullOrWhiteSpace(part)).Distinct());
            var availability = stock.GetValueOrDefault(it.Id)?.AvailabilityCount;
            // Positive availability means in stock. Otherwise either sold timestamp marks it sold,
            // and with neither there is no status.
            var status = availability is > 0 ? Texts.K("På lager") : it.SoldAt is not null || it.LastSoldAt is not null ? Texts.K("Solgt") : null;
            return new ReceiptInstance(it.Id, label, status);
        }).ToList();
    }

    /// <summary>Stages which existing instance a line is booked to.</summary>
    public ReceivingCount SetInstance(int receiptId, int lineId, ReceiptInstance? instance)
    {
        var count = Count(receiptId);
        // Copies the staged instances into a new dictionary, or starts empty.
        var instances = count.Instances?.ToDictionary() ?? [];
        if (instance is not null)
        {
            // Null removes the staging, so the line falls back to its own InstanceId.
            instances[lineId] = instance;
        }
        else
        {
            instances.Remove(lineId);
        }
        return Save(receiptId, count with { Instances = instances });
    }

    /// <summary>
    /// Received lines that need an existing instance picked but have none, neither on the line
    /// nor staged.
    /// </summary>
    public IReadOnlyList<ReceiptLine> MissingInstances(ReceiptView receipt)
    {
        var count = Count(receipt.Id);
        // Without a staged quantity the line's own quantity counts as received. A line staged at 0
        // is not reported.
        return [.. receipt.Lines.Where(it => it.NeedsInstance && it.InstanceId is null && count.Instances?.ContainsKey(it.Id) != true
            && count.Received.GetValueOrDefault(it.Id, it.Quantity ?? 0) > 0)];
    }

    /// <summary>The serial numbers counted for a line – one per booked unit, staged like counts.</summary>
    public ReceivingCount SetSerialNumbers(int receiptId, int lineId, IReadOnlyList<string> serials)
    {
        var count = Count(receiptId);
        var all = count.SerialNumbers?.ToDictionary() ?? [];
        // Blank entries are dropped and the rest are trimmed. An empty result removes the line's
        // staging instead of storing an empty list.
        var values = serials.Where(it => !string.IsNullOrWhiteSpace(it)).Select(it => it.Trim()).ToList();
        if (values.Count > 0)
        {
            all[lineId] = values;
        }
        else
        {
            all.Remove(lineId);
        }
        return Save(receiptId, count with { SerialNumbers = all });
    }

    /// <summary>
    /// Lines that need serial numbers but have fewer, on the line and staged together, than
    /// received units.
    /// </summary>
    public IReadOnlyList<(ReceiptLine Line, int Missing)> MissingSerialNumbers(ReceiptView receipt)
    {
        var count = Count(receipt.Id);
        // Missing = ceiling of received, minus serials on the line, minus staged serials. Example:
        // received 2.5 gives 3, and with one on the line and one staged, 1 is missing.
        return [.. receipt.Lines.Where(it => it.NeedsSerialNumbers)
            .Select(it => (Line: it, Missing: (int)Math.Ceiling(count.Received.GetValueOrDefault(it.Id, it.Quantity ?? 0)) - (it.SerialNumbers?.Count ?? 0) - (count.SerialNumbers?.GetValueOrDefault(it.Id)?.Count ?? 0)))
            .Where(it => it.Missing > 0)];
    }

    /// <summary>Marks every line received in its expected quantity, or its own quantity where nothing is expected.</summary>
    public ReceivingCount ReceiveAll(ReceiptView receipt) => Save(receipt.Id, Count(receipt.Id) with
    {
        Received = receipt.Lines.ToDictionary(it => it.Id, it => it.Expected ?? it.Quantity ?? 0),
    });

    /// <summary>
    /// Journals the staged count for the receipt and clears it. Returns null when nothing changed.
    /// </summary>
    /// <param name="updateProductLines">
    /// Lines whose staged sales price should also update the product. May be null.
    /// </param>
    public JournalEntry? SaveCount(ReceiptView receipt, IReadOnlySet<int>? updateProductLines = null)
    {
        // Throws before anything is read or cleared when no one is logged in.
        var login = session.Login ?? throw new InvalidOperationException("Not logged in");
        var count = Count(receipt.Id);
        // Only staged quantities that differ from the line's quantity count as changes.
        var changed = receipt.Lines
            .Where(it => count.Received.TryGetValue(it.Id, out var value) && value != it.Quantity)
            .Select(it => new LineQuantityChange(it.Id, it.Name, it.Quantity, count.Received[it.Id])).ToList();
        // Each price change records whether it should also update the product, according to
        // updateProductLines.
        var priceChanges = receipt.Lines
            .Where(it => count.SalesPrices?.TryGetValue(it.Id, out var value) == true && value != it.SalesPrice)
            .Select(it => new LineSalesPriceChange(it.Id, count.SalesPrices![it.Id], updateProductLines?.Contains(it.Id) == true)).ToList();
        // Any staged non-empty serial list counts as a change.
        var serialChanges = receipt.Lines
            .Where(it => count.SerialNumbers?.TryGetValue(it.Id, out var serials) == true && serials is { Count: > 0 })
            .Select(it => new LineSerialNumbers(it.Id, count.SerialNumbers![it.Id])).ToList();
        // Staged instances equal to the line's current instance are ignored.
        var instanceChanges = receipt.Lines
            .Where(it => count.Instances?.TryGetValue(it.Id, out var instance) == true && instance is not null && instance.Id != it.InstanceId)
            .Select(it => new LineInstanceChange(it.Id, count.Instances![it.Id].Id, count.Instances[it.Id].DisplayName)).ToList();
        // When nothing changed, the method returns before clearing, so the staged entries stay in
        // the cache.
        if (changed.Count == 0 && count.Extra.Count == 0 && priceChanges.Count == 0 && serialChanges.Count == 0 && instanceChanges.Count == 0)
        {
            return null;
        }
        // The line count in the summary covers quantity, extra and price changes only, so a save
        // with only serial or instance changes reports 0 lines. The precondition records the
        // receipt state as seen when the count was staged.
        var entry = journal.Add(
            ReceiveKind, EntityKey(receipt.Id),
            changed.Count + count.Extra.Count + priceChanges.Count == 1 ? Texts.LF("Modtagelse {0}: {1} linje", receipt.Identifier, 1) : Texts.LF("Modtagelse {0}: {1} linjer", receipt.Identifier, changed.Count + count.Extra.Count + priceChanges.Count),
            JsonSerializer.Serialize(new ReceiveChange(receipt.Id, receipt.Identifier, login.OrganizationalUnitId, changed, count.Extra) { SalesPrices = priceChanges, SerialNumbers = serialChanges, Instances = instanceChanges }, Json),
            JsonSerializer.Serialize(new ReceiptPrecondition(receipt.State), Json));
        // Cleared only after journal.Add returns. If adding throws, the staged count survives.
        Save(receipt.Id, Empty);
        return entry;
    }

    /// <summary>Store click: places what is on receipt in stock. One click, one journal entry.</summary>
    public JournalEntry PutInStock(ReceiptView receipt) => journal.Add(
        InStockKind, EntityKey(receipt.Id),
        Texts.LF("Modtagelse {0}: læg på lager", receipt.Identifier),
        JsonSerializer.Serialize(new InStockChange(receipt.Id, receipt.Identifier), Json),
        JsonSerializer.Serialize(new ReceiptPrecondition(receipt.State), Json));

    /// <summary>Replay markers for one receipt, for row badges and a discard warning.</summary>
    public IReadOnlyList<JournalEntry> OpenChanges(int receiptId) => journal.OpenFor(EntityKey(receiptId));

    /// <summary>
    /// Key shared by every journal entry of a receipt. OpenChanges finds entries through it, so the
    /// format must stay the same.
    /// </summary>
    public static string EntityKey(int receiptId) => $"receipt:{receiptId}";

    /// <summary>
    /// Uses the same options as writing and asserts non-null, so it is meant for payloads this
    /// class wrote.
    /// </summary>
    public static T Read<T>(string payload) => JsonSerializer.Deserialize<T>(payload, Json)!;

    /// <summary>Danish display name for a receipt state.</summary>
    public static string StateName(PurchaseDeliveryState state) => state switch
    {
        PurchaseDeliveryState.Draft => Texts.L("Kladde"),
        PurchaseDeliveryState.Processed => Texts.L("Behandlet"),
        PurchaseDeliveryState.InStock => Texts.L("På lager"),
        PurchaseDeliveryState.Discarded => Texts.L("Kasseret"),
        _ => $"Status {(int)state}",
    };

    /// <summary>
    /// Overwrites the whole staged count for the receipt, with no merge.
    /// </summary>
    private ReceivingCount Save(int receiptId, ReceivingCount count)
    {
        cache.Put("receiving", Key(receiptId), JsonSerializer.Serialize(count, Json));
        return count;
    }

    private async Task<ReceiptView> StoreAsync(PurchaseDelivery delivery)
    {
        // A delivery loaded without items yields an empty line list.
        var items = delivery.PurchaseDeliveryItems ?? [];
        var expected = new Dictionary<int, decimal>();
        // One remote call per distinct linked purchase order, so the expected quantities come from
        // current order data.
        foreach (var orderId in items.Select(it => it.PurchaseOrderItemReference?.PurchaseOrderId).OfType<int>().Distinct())
        {
            var order = await session.CallAsync(async clients => (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetPurchaseOrderAsync(
                new GetPurchaseOrderRequest { Id = orderId }).UnwrapValueAsync()).GetValueOrDefault(), nameof(StoreAsync));
            // An order the service no longer returns contributes no expected quantities.
            foreach (var orderItem in order?.PurchaseOrderItems ?? [])
            {
                // Expected quantity is what the order item still lacks, clamped at 0.
                expected[orderItem.Id] = Math.Max(0, orderItem.Quantity - orderItem.DeliveredQuantity);
            }
        }

        // Lines follow the items' Order field. A line without inventory data gets product id 0,
        // and a line without an order link has a null Expected.
        var view = new ReceiptView(
            delivery.Id, delivery.Identifier, delivery.State, delivery.Supplier?.FullName, delivery.Subject,
            string.Join(", ", items.Select(it => it.PurchaseOrderItemReference?.PurchaseOrderIdentifier).OfType<string>().Distinct()),
            [.. items.OrderBy(it => it.Order).Select(item => new ReceiptLine(
                item.Id, item.InventoryItemData?.ProductId ?? 0, item.InventoryItemData?.VariantId, item.InventoryItemData?.DisplayName ?? "", item.InventoryItemData?.ProductIdentifier,
                item.Quantity, item.PurchaseOrderItemReference?.PurchaseOrderItemId is { } itemId && expected.TryGetValue(itemId, out var value) ? value : null, item.Price)
            {
                // A LocationId only counts when positive. NeedsSerialNumbers (Drafts) and
                // NeedsInstance (one instance per line) come from different requirement kinds, so
                // a line gets at most one.
                SalesPrice = item.SalesPrice,
                Remark = string.IsNullOrWhiteSpace(item.Remark) ? null : item.Remark,
                LocationId = item.Location is { LocationId: > 0 } place ? place.LocationId : null,
                LocationName = string.IsNullOrWhiteSpace(item.Location?.DisplayName) ? null : item.Location.DisplayName,
                NeedsSerialNumbers = item.InventoryItemData is { IsProductInstanceRequired: true, InstanceRequirement: InstanceRequirementOnPurchaseKind.Drafts },
                NeedsInstance = item.InventoryItemData is { IsProductInstanceRequired: true, InstanceRequirement: InstanceRequirementOnPurchaseKind.OneInstancePerLine },
                InstanceId = item.InventoryItemData?.InstanceId,
                // Serial numbers already drafted on the line.
                SerialNumbers = [.. (item.InstanceDrafts ?? []).Select(draft => draft.SerialNumber).Where(serial => !string.IsNullOrWhiteSpace(serial))],
            })])
        {
            // Any invoice state other than None marks the receipt as invoiced.
            SupplierReference = delivery.SupplierReference,
            IsInvoiced = delivery.InvoiceState != PurchaseDeliveryInvoiceState.None,
            IsFullyInvoiced = delivery.InvoiceState == PurchaseDeliveryInvoiceState.FullyInvoiced,
            CurrencyId = delivery.Currency?.CurrencyId,
            DeliveryDate = delivery.DeliveryDate,
            OrganizationalUnitId = delivery.OrganizationalUnitId,
            // The actor paying for the delivery, when set.
            OtherPayer = string.IsNullOrWhiteSpace(delivery.OtherPayer?.FullName) ? null : delivery.OtherPayer.FullName,
        };
        // Replaces the cached view, which Get and OverviewAsync read.
        cache.Put("receipt", Key(view.Id), JsonSerializer.Serialize(view, Json));
        return view;
    }

    /// <summary>
    /// Invariant formatting keeps the keys parseable by int.Parse in OverviewAsync regardless of
    /// culture.
    /// </summary>
    private static string Key(int id) => id.ToString(CultureInfo.InvariantCulture);
}
