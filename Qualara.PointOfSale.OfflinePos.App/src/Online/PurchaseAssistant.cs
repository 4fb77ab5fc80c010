using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

// The online-only Purchase Assistant: the products with open Purchase-Order balance, loaded with
// their live stock and reservations. It is never snapshotted — it is a screen's once-off fetch,
// and the outlet's organisational unit is the one thing there is to send. These rows carry the
// numbers and nothing else.
public sealed class PurchaseAssistant(RegisterAccess access, SnapshotCatalog catalog)
{
    // The scope is the categories' products that any open Purchase Order still awaits — plus the
    // catalogue products that carry stock on their own (even at zero) or a minimum, which is how
    // minimum stock gets ordered before any PO exists.
    public async Task<IReadOnlyList<StockProduct>> ScopeAsync(IReadOnlyCollection<int> categoryIds)
    {
        // This is one session call that pages through every open order before the catalogue is
        // filtered.
        var ordered = await OpenPurchaseProductIdsAsync();

        // A null minimum counts as no minimum. A product with HasStock set stays in scope even at
        // zero stock.
        return catalog.StockProducts(categoryIds)
            .Where(it => it.HasStock || it.Min is > 0 || ordered.Contains(it.ProductId))
            .ToList();
    }

    // A thousand products can carry reservations; the requests stay a button's worth, with up to
    // four chunks in flight.
    private const int Chunk = 100;
    private const int Parallel = 4;

    // Each chunk is its own session call — they share nothing but their answers, so they run side
    // by side. A failed chunk fails the whole load through Task.WhenAll.
    public async Task<IReadOnlyList<PurchaseRow>> LoadAsync(IReadOnlyList<StockProduct> products, Action<int, int>? progress = null)
    {
        // The catalogue's stock unit takes precedence. The register's own unit is used only when
        // the catalogue has none.
        var stockUnit = catalog.StockOrganizationalUnitId ?? access.OrganizationalUnitId;
        var rows = new List<PurchaseRow>(products.Count);
        var done = 0;
        using var gate = new SemaphoreSlim(Parallel);

        async Task Chunked(StockProduct[] part)
        {
            await gate.WaitAsync();

            try
            {
                var loaded = await LoadPartAsync(part, stockUnit);

                lock (rows)
                {
                    rows.AddRange(loaded);
                    // Both the shared list and the counter are written only under the lock,
                    // because chunks finish on different threads.
                    done += part.Length;
                }

                // The count is products handled, not rows. The last report shows products.Count
                // once every chunk has succeeded.
                progress?.Invoke(done, products.Count);
            }
            finally { gate.Release(); }
        }

        // Every chunk task starts at once, and the gate lets four through at a time. With no
        // products there are no chunks, the result is an empty list, and progress is never
        // reported.
        await Task.WhenAll(products.Chunk(Chunk).Select(Chunked));

        // Rows come back in the order the chunks finish, not in the order of the input products.
        return rows;
    }

    // The GetPurchaseOrdersPage entries that carry products left to deliver. Every further page
    // arrives short eventually, so paging ends itself.
    private async Task<HashSet<int>> OpenPurchaseProductIdsAsync()
    {
        return await access.Session.CallAsync(async clients =>
        {
            var api = clients.Resolve<IPurchaseOrderApiServiceAsyncClient>();
            var ids = new HashSet<int>();

            for (var offset = 0;;)
            {
                var page = (await api.GetPurchaseOrdersPageAsync(new GetPurchaseOrdersPageRequest
                {
                    Offset = offset,
                    Count = Chunk,
                    PurchaseOrderStates = new List<PurchaseOrderState> { PurchaseOrderState.Ordered }.ToOptional<IList<PurchaseOrderState>>(),
                    PropertiesToLoad = PurchaseOrderProperties.PurchaseOrderItems
                })).UnwrapValue().Entries;

                // Partly delivered items still count, and the set removes duplicate products
                // across orders.
                ids.UnionWith(page.SelectMany(it => it.PurchaseOrderItems).Where(it => it.Quantity > it.DeliveredQuantity).Select(it => it.InventoryItemData.ProductId));

                // A short page ends the paging. If the last page is exactly full, one more request
                // returns an empty page and ends it.
                if (page.Count < Chunk)
                {
                    return ids;
                }

                offset += Chunk;
            }
        }, "OpenPurchaseProductIdsAsync");
    }

    private async Task<IReadOnlyList<PurchaseRow>> LoadPartAsync(IReadOnlyList<StockProduct> products, int stockUnit)
    {
        return await access.Session.CallAsync(async clients =>
        {
            // Availability for other organisational units is dropped here. Everything after this
            // sees only the stock unit.
            var available = (await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetProductsAvailabilityOverviewAsync(new GetProductsAvailabilityOverviewRequest
            {
                ProductIds = products.Select(it => it.ProductId).ToList()
            })).UnwrapValue().Where(it => it.OrganizationalUnitId == stockUnit).ToList();

            // Reserved quantities are per EXACT combination — never expand a bare product, or the
            // variants' reservations are summed into its own. Variant rows carry a variant id.
            var keys = products.SelectMany(product => product.HasVariants
                ? available.Where(it => it.ProductId == product.ProductId && it.ProductVariantId.HasValue).Select(it => it.ProductVariantId).Distinct().Select(variant => (product.ProductId, variant))
                : new[] { ((int, int?))(product.ProductId, null) })
                .ToList();

            // The whole set goes through the one batch call instead of a fan-out per variant.
            var reserved = keys.Count == 0 ? [] : (await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetStockItemsReservedSummaryAsync(new GetStockItemsReservedSummaryRequest
            {
                StockItems = keys.Select(it => new StockItemAndOrganizationalUnit { OrganizationalUnitId = stockUnit, StockItem = new StockItem { ProductId = it.Item1, VariantId = it.Item2 } }).ToList()
            })).UnwrapValue().Summary;

            // No OrganizationalUnitIds filter — the match keys already carry the stock unit.
            var ordered = keys.Count == 0 ? [] : (await clients.Resolve<IPurchaseOrderApiServiceAsyncClient>().GetProductsOrderedPurchaseSummaryAsync(new GetProductsOrderedPurchaseSummaryRequest
            {
                MatchKeys = keys.Select(it => new PurchaseOrderMatchKey { OrganizationalUnitId = stockUnit, ProductId = it.Item1, VariantId = it.Item2 }).ToList(),
                PurchaseOrderIdsToExclude = new List<int>()
            })).UnwrapValue().Summary;

            return products.Select(product =>
            {
                // Matching is by product id only, so every variant's reservation details gather
                // under the one product row. Each quantity is made positive.
                var reservations = reserved.Where(it => it.StockItemAndOrganizationalUnit.StockItem.ProductId == product.ProductId)
                    .SelectMany(it => it.Details)
                    .Select(it => new PurchaseReservation(it.SourceType, it.SourceId, it.SourceIdentifier, it.Description, Math.Abs(it.ReservedQuantity)))
                    .ToList();

                // Only lines still awaiting delivery are kept, so a fully delivered line adds
                // nothing to the on-order total.
                var lines = ordered.Where(it => it.MatchKey.ProductId == product.ProductId)
                    .SelectMany(it => it.Details)
                    .Where(it => it.OrderedQuantity > it.DeliveredQuantity)
                    .Select(it => new PurchaseLine(it.PurchaseOrderIdentifier, it.OrderedQuantity, it.DeliveredQuantity))
                    .ToList();

                // Available is summed over every availability row of the product in the stock
                // unit, including variant rows. Reserved is the absolute value of the summed
                // reservations. On order is what is still undelivered: lines of 10 ordered/4
                // delivered and 5/0 give 6 + 5 = 11.
                return new PurchaseRow(product, available.Where(it => it.ProductId == product.ProductId).Sum(it => it.Available), Math.Abs(reserved.Where(it => it.StockItemAndOrganizationalUnit.StockItem.ProductId == product.ProductId).Sum(it => it.ReservedQuantity)), lines.Sum(it => it.Ordered - it.Delivered), reservations, lines);
            }).ToList();
        }, "LoadPartAsync");
    }
}
