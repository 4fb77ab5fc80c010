namespace Qualara.SyncTool.Common.Bulk;

using System.Globalization;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync;

/// <summary>
/// The bulk commands' client for product reads and stock writes: each endpoint call runs with the command’s
/// request token and is measured through the command’s throttle.
/// </summary>
public sealed partial class ProductBulkClient : IThrottledBulkClient
{
    /// <summary>
    /// The full bundle set for the pass - every bundle, each with its parts’ cost price and per-location
    /// stock, or the reason it cannot be assembled - loaded with bounded waves of parallel requests instead of
    /// one sequential pair per bundle.
    /// </summary>
    /// <param name="productIds">The ids returned by the bundle search, in order.</param>
    /// <param name="catalog">The in-store catalog, for each bundle's own location.</param>
    /// <param name="organizationalUnitId">The store the pass runs in.</param>
    /// <param name="text">Localized text by key.</param>
    /// <param name="cancellationToken">Stops the wave between batches.</param>
    public IReadOnlyList<BundleAssemblyRow> LoadBundles(
        IReadOnlyList<int> productIds,
        ProductBulkCatalog catalog,
        int organizationalUnitId,
        Func<string, string> text,
        CancellationToken cancellationToken)
    {
        // Ids that turn out not to be bundles are filtered out after the read. The result is
        // sorted by identifier, case-insensitively and culture-aware, to give a stable display
        // order independent of batch completion.
        var bundles = this.ForBatches(productIds, cancellationToken, (client, batch) =>
                client.GetProductPage(new GetProductPageRequest
                    {
                        Offset = 0, Count = batch.Count, Ids = Optional.New<IList<int>>(batch.ToList()),
                        OrganizationalUnitId = Optional.ToOptional(organizationalUnitId),
                        PropertiesToLoad = Optional.ToOptional(ProductProperties.Location),
                        EnableStateOptions = Optional.ToOptional(EnableStateOptions.All),
                    })
                    .UnwrapValue().Entries.Select(it => it.Product)
                    .Where(it => it.Kind == Qualara.Inventory.Web.ServiceClients.ProductKind.Bundle))
            .OrderBy(it => it.Identifier, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        // The parts are products themselves, so loading each bundle's parts is one bounded wave over the
        // composed-product request - instead of one sequential request per bundle.
        var items = this.ForEachId(
            bundles.Select(it => it.Id).ToList(),
            cancellationToken,
            (id, _) => this
                .Resolve<IProductApiServiceClient>()
                .GetComposedProducts(new GetComposedProductsRequest { ProductId = id })!
                .UnwrapGetResultValue());

        // Parts shared by several bundles are read once. Distinct keeps the page and stock waves
        // from repeating the same id.
        var partIds = items.Values
            .SelectMany(it => it)
            .Where(it => it.Product != null)
            .Select(it => it.Product!.Id)
            .Distinct()
            .ToList();

        // One page entry per part id in batches, with the overridable properties (cost price); the page entry
        // carries Product.Kind, so a service part is known without a second read.
        var partEntries = this
            .ForBatches(partIds, cancellationToken, (client, batch) =>
                client.GetProductPage(new GetProductPageRequest
                    {
                        Offset = 0, Count = batch.Count, Ids = Optional.New<IList<int>>(batch.ToList()),
                        OrganizationalUnitId = Optional.ToOptional(organizationalUnitId),
                        PageEntryPropertiesToLoad = Optional.ToOptional(ProductPageEntryProperties.OverridableProperties),
                        EnableStateOptions = Optional.ToOptional(EnableStateOptions.All),
                    })
                    .UnwrapValue().Entries)
            .ToDictionary(it => it.Product.Id);

        // Only non-service parts get a stock read. Services carry no per-location stock.
        var stocked = partEntries.Values
            .Where(it => it.Product.Kind != Qualara.Inventory.Web.ServiceClients.ProductKind.Service)
            .Select(it => it.Product.Id)
            .ToList();

        // One stock-overview read per part, filtered to the store, kept whole: a stocked part's
        // overview is read once and all of its variants come from it (the overview item carries the VariantId).
        var stock = this.ForEachId(
            stocked,
            cancellationToken,
            (id, _) => this
                .Resolve<IStockSummaryApiServiceClient>()
                .GetProductAvailabilityOverview(new GetProductAvailabilityOverviewRequest { ProductId = id })
                .UnwrapGetResultValue()
                .AvailabilityOverviewItems.Where(it => it.OrganizationalUnitId == organizationalUnitId)
                .ToList());

        return
        [
            .. bundles.Select(bundle =>
            {
                var parts = new List<BundlePart>();
                string? error = null;
                // A bundle that supports variants starts with an error, but its parts are still
                // listed for display.
                if (bundle.IsProductVariantsSupported)
                {
                    error = text("AssembleBundleWithVariants");
                }

                foreach (var item in items.GetValueOrDefault(bundle.Id)
                             ?? [])
                {
                    // A part with no product, or one whose page entry came back missing, is
                    // dropped from the row without an error. It then does not count toward the
                    // all-services check either.
                    if (item.Product == null || !partEntries.TryGetValue(item.Product.Id, out var entry))
                    {
                        continue;
                    }

                    var product = entry.Product;
                    int? variantId = item.ProductVariant?.Id;
                    var isService = product.Kind == Qualara.Inventory.Web.ServiceClients.ProductKind.Service;
                    // A service part gets no stock lines even if an overview exists. A stocked
                    // part with no overview read falls back to an empty list.
                    List<ProductAvailabilityOverviewItem> partStock = isService ? [] : stock.GetValueOrDefault(product.Id) ?? [];
                    parts.Add(new BundlePart(
                        product.Id, variantId, item.ProductVariant?.Identifier ?? product.Identifier ?? string.Empty, product.DisplayName ?? string.Empty, item.Quantity,
                        entry.OverridableProperties?.Value?.CostPrice, isService,
                        [
                            .. partStock
                                .Where(it => it.VariantId == variantId)
                                .Select(it => new LocationStock(it.LocationId, it.Available)),
                        ]));

                    // Only the first failing part sets the reason, because the ??= keeps an
                    // earlier reason, such as the bundle's own variants. A service part never sets
                    // one. For any other part the checks go in order: grouped, then serial, then
                    // variant with no variant chosen, then quantity at zero or below. So a grouped
                    // part with quantity 0 reports the grouped reason.
                    error ??= isService ? null
                        : product.Kind == Qualara.Inventory.Web.ServiceClients.ProductKind.Grouped ? string.Format(CultureInfo.CurrentCulture, text("AssembleGroupedPartFormat"), product.Identifier)
                        : product.IsProductInstancesSupported ? string.Format(CultureInfo.CurrentCulture, text("AssembleSerialPartFormat"), product.Identifier)
                        : product.IsProductVariantsSupported && variantId == null ? string.Format(CultureInfo.CurrentCulture, text("AssembleVariantPartFormat"), product.Identifier)
                        : item.Quantity <= 0 ? string.Format(CultureInfo.CurrentCulture, text("AssembleQuantityPartFormat"), product.Identifier)
                        : null;
                }

                // This also covers a bundle with no resolvable parts at all, since All on an empty
                // list is true. A bundle made only of services has nothing to assemble. It runs
                // only when no earlier reason was set.
                if (parts.All(it => it.IsService) && error == null)
                {
                    error = text("AssembleNoParts");
                }

                // The location is resolved even for a row that already has an error. That way the
                // row still shows where it would go.
                var locationId = BundleLocation(bundle, catalog, organizationalUnitId);
                // The location reason is reported only when nothing earlier failed.
                if (locationId == null && error == null)
                {
                    error = text("AssembleNoLocation");
                }

                return new BundleAssemblyRow(
                    bundle.Id, bundle.Identifier ?? string.Empty, bundle.DisplayName ?? string.Empty,
                    parts, locationId, error);
            })
        ];
    }

    /// <summary>
    /// The bundle's own stock location: the first of its locations that is in this store, else
    /// the store's default, else the store's first.
    /// </summary>
    private static int? BundleLocation(Product bundle, ProductBulkCatalog catalog, int organizationalUnitId)
    {
        // Only locations of this store qualify, so a bundle location in another store is ignored.
        var unitLocations = catalog.AllLocations.Where(it => it.OrganizationalUnitId == organizationalUnitId).ToList();

        // First of the bundle's own locations that is in this store.
        var own = (bundle.Locations ?? [])
            .Select(it => unitLocations.FirstOrDefault(location => location.Id == it.ProductLocationId))
            .FirstOrDefault(it => it != null);
        // The bundle's own location order wins over the store default.
        if (own != null)
        {
            return own.Id;
        }

        // The store's default, else the store's first location.
        var location = unitLocations.FirstOrDefault(it => it.IsDefault)
                       ?? unitLocations.FirstOrDefault();
        // Null when the store has no locations at all, which turns into the no-location reason.
        return location?.Id;
    }

    /// <summary>
    /// Runs an endpoint call per id in parallel rounds, each measured through the throttle under the command’s
    /// token, and collects each result by id.
    /// </summary>
    private Dictionary<int, T> ForEachId<T>(IReadOnlyList<int> ids, CancellationToken cancellationToken,
        Func<int, CancellationToken, T> load)
    {
        var token = Token;

        var results = new T[ids.Count];

        // Up to 4 calls run in parallel, with rounds of 40 indexes each.
        new AdaptiveParallel(Parallelism).ForEachInRounds(
            Enumerable.Range(0, ids.Count).ToList(),
            40,
            index =>
            {
                using var scope = TokenContext.BeginScope(token);
                // Each worker opens its own token scope because the parallel body may run on a
                // thread that lacks the caller's scope. The token is captured once above, before
                // any worker starts.
                results[index] = Throttle.Measure("read", cancellationToken, () => load(ids[index], cancellationToken));
            },
            cancellationToken);

        // Results are placed by index, so parallel completion order does not matter. A duplicate
        // id in ids would make ToDictionary throw.
        return ids.Select((id, index) => (id, index)).ToDictionary(it => it.id, it => results[it.index]);
    }

    /// <summary>
    /// The right appendix of a bundle's assembly - one add entry per part at the bundle's own location. Declares the
    /// request token, so the call runs with it.
    /// </summary>
    public int CreateAssemblyAppendix(int stockDraftId, int organizationalUnitId, DateTimeOffset stockDate, string description,
        IReadOnlyList<BundleEntry> entries)
    {
        // The scope must be open before Resolve and the call, so the write runs under the
        // command's token.
        using var tokenScope = TokenContext.BeginScope(Token);
        var sources = entries.Select(it =>
        {
            var source = new CreateStockDraftEntrySource
            {
                ProductId = it.ProductId,
                VariantId = it.VariantId,
                ProductLocationId = it.LocationId,
                OrganizationalUnitId = organizationalUnitId,
                Count = it.Count,
                StockDate = stockDate,
                Description = Optional.ToOptional(description),
            };
            // CostPrice is set only when known. Otherwise the optional stays unset rather than
            // sending a value.
            if (it.CostPrice != null)
            {
                source.CostPrice = Optional.ToOptional(it.CostPrice.Value);
            }

            return source;
        }).ToList();

        // The write is measured with CancellationToken.None, so a cancel cannot abandon the
        // appendix halfway. All part entries go in one call and are booked as one appendix.
        var response = Throttle.Measure("write", CancellationToken.None, () => this
            .Resolve<IStockDraftEntryApiServiceClient>()
            .CreateStockAppendixWithDraftEntries(new CreateStockAppendixWithDraftEntriesCommand
            {
                StockAppendixSource = new CreateStockAppendixSource
                {
                    StockDraftId = stockDraftId, Description = Optional.ToOptional(description),
                },
                StockDraftEntrySources = sources,
            })
            .UnwrapValue());

        return response.StockAppendixCreateResult.AppendixNo;
    }

    /// <summary>
    /// Each product’s image references (distinct media ids), read with batched page requests.
    /// </summary>
    internal Dictionary<int, IReadOnlyList<int>> ProductImageMediaIds(IReadOnlyList<int> productIds, CancellationToken cancellationToken)
        => this.ForBatches(productIds, cancellationToken, (client, batch) =>
                client.GetProductPage(NewRequest(0, batch.Count, null).Also(it =>
                {
                    it.Ids = Optional.New<IList<int>>(batch.ToList());
                    it.EnableStateOptions = Optional.ToOptional(EnableStateOptions.All);
                    it.PropertiesToLoad = Optional.ToOptional(ProductProperties.ProductImages);
                    // No page-entry properties are requested, because only the images on Product
                    // are needed.
                    it.PageEntryPropertiesToLoad = Optional.ToOptional(ProductPageEntryProperties.None);
                })).UnwrapValue().Entries
                .Select(it => (it.Product.Id, Ids: (IReadOnlyList<int>)(it.Product.ProductImages ?? []).Select(image => image.MediaItemId).Distinct().ToList())))
            .ToDictionary(it => it.Id, it => it.Ids);

    /// <summary>
    /// The media items by id, read in chunks of 100 under the command’s token; entries that failed are skipped.
    /// </summary>
    internal Dictionary<int, Qualara.Media.Web.ServiceClients.MediaItem> MediaItems(IReadOnlyList<int> mediaItemIds, CancellationToken cancellationToken)
    {
        using var tokenScope = TokenContext.BeginScope(Token);
        var client = this.Resolve<Qualara.Media.Web.ServiceClients.IMediaItemApiServiceClient>();
        var result = new Dictionary<int, Qualara.Media.Web.ServiceClients.MediaItem>();
        // Ids are read in chunks of 100 per request. Cancellation is checked only between chunks.
        foreach (var chunk in mediaItemIds.Chunk(100))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var entries = client.GetMediaItems(new Qualara.Media.Web.ServiceClients.GetMediaItemsRequest { Ids = chunk.ToList() }).UnwrapValue();
            // Failed entries are left out, so a missing key means the item could not be read. A
            // repeated key keeps the later value.
            foreach (var entry in entries.Where(it => it.IsSuccess()))
            {
                result[entry.Key] = entry.UnwrapValue();
            }
        }

        return result;
    }
}
