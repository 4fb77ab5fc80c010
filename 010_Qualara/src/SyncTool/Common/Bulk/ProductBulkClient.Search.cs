/*
 * Wraps the product API for bulk work: it loads the lookup lists a filter needs, counts and pages
 * through matching products, reloads rows by id in batches, checks flags across many ids, and
 * sends single-product updates. Every server call runs inside a TokenContext scope opened with the
 * active session's token, so reading Token also checks that a session is logged in. When
 * CleanupIds yields a list, Count, Search and SearchAll work from that id list rather than from
 * the filter's paged search. Rows are built with ProductRow.From against the catalog and an ou,
 * which defaults to the session's active one.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using System.Collections.Concurrent;
using Qualara.Media.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Sync;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk;

public sealed partial class ProductBulkClient : IThrottledBulkClient {
    /// <summary>Downloads one attached media item's content.</summary>
    internal byte[] DownloadMediaItem(int mediaItemId) {
        // The scope is opened before the client is resolved and the call is made, and it stays
        // open until the method returns; Token throws InvalidOperationException here when no one
        // is logged in.
        using var tokenScope = TokenContext.BeginScope(Token);
        var client = this.Resolve<IMediaItemApiServiceClient>();
        var content = client.GetMediaItemStream(new GetMediaItemStreamRequest { Id = mediaItemId }).UnwrapValue();
        // Disposing the response stream after the copy releases it even though only the in-memory
        // copy is returned.
        using var stream = content.Stream;
        using var buffer = new MemoryStream();
        // The whole item is buffered in memory, so memory use grows with the item's size.
        stream.CopyTo(buffer);
        return buffer.ToArray();
    }

    /// <summary>The throttle the whole run shares; null until one is set.</summary>
    public IBulkThrottle? Throttle { get; set; }

    /// <summary>The resolved actors (contact id and display name) per number, cached for the session.</summary>
    private readonly Dictionary<string, (int Id, string Name)?> _actorsByNumber = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Only the controller is kept; Token, OrganizationalUnitId and Resolve read through it on
    /// every access, so they follow the current session.
    /// </summary>
    public ProductBulkClient(ModelController modelController) {
        _modelController = modelController;
    }

    /// <summary>The active session's token.</summary>
    private string Token => _modelController.Model.ActiveSessionInfo.Token ?? throw new InvalidOperationException("Not logged in.");

    /// <summary>The session's active ou.</summary>
    private int OrganizationalUnitId => _modelController.Model.ActiveSessionInfo.OrganizationalUnitId;

    private T Resolve<T>() => _modelController.Resolve<T>();

    /// <summary>The dropdown options.</summary>
    public ProductBulkCatalog LoadCatalog() {
        // All catalog reads share one token scope, and each result is unwrapped directly, unlike
        // the stock ous, where a failed read becomes null.
        using (TokenContext.BeginScope(Token)) {
            var categories = this.Resolve<IProductCategoryApiServiceClient>().GetProductCategories(new GetProductCategoriesRequest()).UnwrapValue();
            var tagTypes = this.Resolve<ISearchTagTypeApiServiceClient>().GetAllSearchTagTypes(new GetAllSearchTagTypesRequest()).UnwrapValue();
            var tags = this.Resolve<ISearchTagApiServiceClient>().GetAllSearchTags(new GetAllSearchTagsRequest()).UnwrapValue();
            var attributes = this.Resolve<IProductAttributeApiServiceClient>().GetProductAttributes(new GetProductAttributesRequest()).UnwrapValue();
            var priceTypes = this.Resolve<ISalesPriceTypeApiServiceClient>().GetSalesPriceTypes(new GetSalesPriceTypesRequest()).UnwrapValue();
            // These locations cover only the session's active ou; the later query covers every ou
            // the operator can access.
            var locations = this.Resolve<IProductLocationApiServiceClient>().GetProductLocationsByOrganizationalUnitIds(new GetProductLocationsByOrganizationalUnitIdsRequest { OrganizationalUnitIds = [OrganizationalUnitId] }).UnwrapValue();

            // The ous the operator may access, and the locations in them.
            var operatorOragizationalUnits = this.Resolve<IOrganizationalUnitApiServiceClient>()
                .GetAccessibleOrganizationalUnits(new GetAccessibleOrganizationalUnitsRequest { PermissionTypeSystemName = "OrganizationalUnit.Access" })
                .UnwrapValue()
                .Select(it => (it.Id, DisplayName: it.DisplayName!))
                .ToList();
            // The location query is built from the ids of the accessible-ou list above, so it must
            // run after that list is read.
            var locationsInAccessibleOrganizationalUnits = this.Resolve<IProductLocationApiServiceClient>().GetProductLocationsByOrganizationalUnitIds(new GetProductLocationsByOrganizationalUnitIdsRequest { OrganizationalUnitIds = [.. operatorOragizationalUnits.Select(it => it.Id)] }).UnwrapValue();
            // StockOrganizationalUnitIds opens no scope of its own, so it is called here while the
            // catalog scope is still open.
            return new ProductBulkCatalog(
                categories.ToList(),
                tagTypes.ToList(),
                tags.ToList(),
                attributes.ToList(),
                priceTypes.ToList(),
                locations.ToList(),
                operatorOragizationalUnits,
                locationsInAccessibleOrganizationalUnits.ToList(),
                StockOrganizationalUnitIds());
        }
    }

    /// <summary>The ous the stock belongs to, or null when they can't be read.</summary>
    private List<int>? StockOrganizationalUnitIds() {
        var result = this.Resolve<IStockSetupApiServiceClient>().GetStockOrganizationalUnits(new GetStockOrganizationalUnitsRequest());
        // A failed read gives null instead of being unwrapped, so the catalog still loads when the
        // stock ous can't be read.
        return result.IsFailed ? null : result.UnwrapValue().Select(it => it.Id).ToList();
    }

    // ---- search ----

    /// <summary>How many articles match.</summary>
    public int Count(ProductBulkFilter filter, ProductBulkCatalog catalog, IProgress<BulkSearchProgress>? progress = null, CancellationToken cancellationToken = default) {
        // A non-null id list means the count is just its size, and no count query is sent.
        var cleanupIds = CleanupIds(filter, catalog, cancellationToken, progress);
        if (cleanupIds != null) {
            return cleanupIds.Count;
        }

        using (TokenContext.BeginScope(Token)) {
            // Requesting a one-entry page with IncludeOverallEntryCount asks the server for the
            // total without transferring the matches; a missing total counts as 0.
            var request = NewRequest(startIndex: 0, count: 1);
            request.IncludeOverallEntryCount = true;
            filter.ApplyTo(request, catalog);
            return this.Resolve<IProductApiServiceClient>().GetProductPage(request).UnwrapValue().OverallEntryCount ?? 0;
        }
    }

    /// <summary>
    /// Up to <paramref name="max"/> matches as light rows, in the search's order; a selection with cleanup
    /// criteria is sorted by identifier.
    /// </summary>
    public IReadOnlyList<ProductRow> Search(ProductBulkFilter filter, ProductBulkCatalog catalog, int max, CancellationToken cancellationToken) {
        // On the cleanup path the first max ids are taken before loading, then sorted by
        // identifier; Load drops ids that no longer exist, so fewer than max rows can come back.
        var cleanupIds = CleanupIds(filter, catalog, cancellationToken);
        if (cleanupIds != null) {
            return Load(cleanupIds.Take(max).ToList(), catalog, cancellationToken)
                .OrderBy(it => it.Identifier, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }

        using var tokenScope = TokenContext.BeginScope(Token);
        var client = this.Resolve<IProductApiServiceClient>();
        var found = new List<ProductRow>();
        // The loop pages from found.Count, asking each time for the smaller of PageSize and the
        // rows still wanted; with max of zero or less it makes no request and returns an empty
        // list.
        while (found.Count < max) {
            cancellationToken.ThrowIfCancellationRequested();
            var request = NewRequest(startIndex: found.Count, Math.Min(PageSize, max - found.Count));
            filter.ApplyTo(request, catalog);
            var page = client.GetProductPage(request).UnwrapValue().Entries;
            found.AddRange(page.Select(it => ProductRow.From(it, catalog, OrganizationalUnitId)));
            // A page shorter than requested means the results are exhausted, which ends the loop
            // before max is reached.
            if (page.Count < request.Count) {
                break;
            }
        }

        return found;
    }

    /// <summary>Refreshes cached rows (e.g. after a save); vanished ones are dropped.</summary>
    public IReadOnlyList<ProductRow> Load(IReadOnlyList<int> productIds, ProductBulkCatalog catalog, CancellationToken cancellationToken, int? organizationalUnitId = null, ProductPageEntryProperties extra = ProductPageEntryProperties.None) => ForBatches(productIds, cancellationToken, (client, batch) => {
        // A null ou is passed to NewRequest as is, while the rows are still built with the
        // session's ou as a fallback.
        var request = NewRequest(startIndex: 0, count: batch.Count, organizationalUnitId);
        if (extra != ProductPageEntryProperties.None) {
            // The extra flags are ORed into the request's existing page-entry properties, so they
            // add to the default set rather than replace it.
            request.PageEntryPropertiesToLoad = (request.PageEntryPropertiesToLoad.Value | extra).ToOptional();
        }

        request.Ids = Optional.New<IList<int>>([.. batch]);
        // All enable states are requested so that disabled products are reloaded too; any id the
        // server doesn't return is simply absent from the result.
        request.EnableStateOptions = EnableStateOptions.All.ToOptional();

        return client.GetProductPage(request).UnwrapValue().Entries.Select(it =>
            ProductRow.From(it, catalog, organizationalUnitId ?? OrganizationalUnitId));
    });

    /// <summary>
    /// Up to <paramref name="max"/> matches sorted by identifier, with basic properties only; the first
    /// <paramref name="fullRows"/> rows are loaded in full.
    /// </summary>
    public IReadOnlyList<ProductRow> SearchAll(ProductBulkFilter filter, ProductBulkCatalog catalog, int max, int fullRows, IProgress<BulkSearchProgress>? progress, CancellationToken cancellationToken) {
        // The max cut applies in the order the ids arrive, before the identifier sort, so it picks
        // which products are included, not the first ones alphabetically.
        var ids = (CleanupIds(filter, catalog, cancellationToken, progress) ?? AllIds(filter, catalog)).Take(max).ToList();
        // Each batch loads basic product properties only, which keeps large id lists cheap;
        // progress is handed on to the batching.
        var all = ForBatches(ids, cancellationToken, (client, batch) => {
                // Basic properties only, no page entry properties.
                var request = NewRequest(0, batch.Count);
                request.Ids = Optional.New<IList<int>>([.. batch]);
                request.EnableStateOptions = EnableStateOptions.All.ToOptional();
                request.PropertiesToLoad = ProductProperties.Basic.ToOptional();
                request.PageEntryPropertiesToLoad = ProductPageEntryProperties.None.ToOptional();
                return client.GetProductPage(request).UnwrapValue().Entries.Select(it => ProductRow.From(it, catalog, OrganizationalUnitId));
            }, progress)
            .OrderBy(it => it.Identifier, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        // Load the first rows in full.
        var full = Load([.. all.Take(fullRows).Select(it => it.Id)], catalog, cancellationToken).ToDictionary(it => it.Id);
        // Full rows replace the basic ones by id while the identifier order is kept; for example,
        // with fullRows 2 and rows A, B, C, only A and B are reloaded, and if B has vanished its
        // basic row stays.
        return all.Select(it => full.GetValueOrDefault(it.Id, it)).ToList();
    }

    /// <summary>
    /// Collects every id matching the filter in one query, under the session's ou, without paging.
    /// </summary>
    private IReadOnlyList<int> AllIds(ProductBulkFilter filter, ProductBulkCatalog catalog) {
        using (TokenContext.BeginScope(Token)) {
            // The filter is applied to a probe request, whose filter the id query reuses.
            var probe = NewRequest(startIndex: 0, count: 1);
            filter.ApplyTo(probe, catalog);
            // The filter model is taken back out of the probe, so the id list matches what the
            // paged search would find.
            return this.Resolve<IProductApiServiceClient>().GetProductIds(new GetProductIdsRequest { Filter = BulkCleanup.FilterOf<ProductFilterModel>(probe), OuId = OrganizationalUnitId.ToOptional() }).UnwrapValue().ToList();
        }
    }

    /// <summary>The ids whose current sales-price type is the given one.</summary>
    public ISet<int> WithCurrentSalesPriceType(IReadOnlyList<int> productIds, int salesPriceTypeId, CancellationToken cancellationToken, int? organizationalUnitId = null) => ForBatches(productIds, cancellationToken, (client, batch) => {
        // Both the ou and the sales-price type are applied by the server, so every id it returns
        // is a match.
        var request = NewRequest(startIndex: 0, count: batch.Count, organizationalUnitId);
        request.Ids = Optional.New<IList<int>>([.. batch]);
        request.EnableStateOptions = EnableStateOptions.All.ToOptional();
        request.CurrentOrdinalSalesPriceTypeIds = Optional.New<IList<int>>([salesPriceTypeId]);
        request.PropertiesToLoad = ProductProperties.Basic.ToOptional();
        request.PageEntryPropertiesToLoad = ProductPageEntryProperties.None.ToOptional();
        return client.GetProductPage(request).UnwrapValue().Entries.Select(it => it.Product.Id);
    }).ToHashSet();

    /// <summary>
    /// The ids whose fractional-sales-quantity flag doesn't match <paramref name="allowed"/>, at most
    /// <paramref name="maxFound"/>; Found tells whether the search stopped there.
    /// </summary>
    public (HashSet<int> Matching, bool Found) FractionalQuantityMatches(IReadOnlyList<int> productIds, bool allowed, int maxFound, IProgress<BulkSearchProgress>? progress, CancellationToken cancellationToken) {
        // The token is read once on the calling thread, and each worker opens its own scope with
        // it, because a scope opened here would not carry over to other threads.
        var token = Token;
        // Reports zero checked before any batch runs, so progress shows the total at once.
        progress?.Report(new BulkSearchProgress(0, productIds.Count, 0));

        // Batches of 100 ids, 8 at a time.
        var found = new HashSet<int>();
        var checkedCount = 0;
        // A linked source lets the method stop its own run early without cancelling the caller's
        // token.
        using var run = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        try {
            new AdaptiveParallel(Parallelism, null).ForEachInRounds(
                [.. productIds.Chunk(100)],
                8,
                batch => {
                    using var scope = TokenContext.BeginScope(token);
                    var client = this.Resolve<IProductApiServiceClient>();
                    var request = NewRequest(startIndex: 0, batch.Length);
                    request.Ids = Optional.New<IList<int>>([.. batch]);
                    request.EnableStateOptions = EnableStateOptions.All.ToOptional();
                    request.PropertiesToLoad = ProductProperties.Basic.ToOptional();
                    request.PageEntryPropertiesToLoad = ProductPageEntryProperties.None.ToOptional();
                    var entries = client.GetProductPage(request).UnwrapValue().Entries;
                    // The shared set and counter are updated under one lock, because batches run
                    // on several threads at once.
                    lock (found) {
                        foreach (var it in entries.Where(it => it.Product.IsFractionalQuantityAllowed != allowed)) {
                            found.Add(it.Product.Id);
                        }

                        checkedCount += batch.Length;
                    }

                    // Progress is reported after each batch with the running checked and found
                    // counts.
                    progress?.Report(new BulkSearchProgress(checkedCount, productIds.Count, found.Count));

                    // The first maxFound matches are enough - stop querying the rest.
                    if (found.Count >= maxFound) {
                        // Cancelling the linked token stops further batches; the
                        // OperationCanceledException this raises is caught below only when the
                        // caller's token was not cancelled.
                        run.Cancel();
                    }
                },
                run.Token);
        } catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested) {
            // The first-N cut-off.
        }

        // Batches already running can add past maxFound, so a stopped search is cut to the lowest
        // ids; for example, with maxFound 5 and 7 found, the 5 smallest ids are kept and Found is
        // true.
        var stopped = found.Count >= maxFound;
        return (stopped ? found.OrderBy(it => it).Take(maxFound).ToHashSet() : found, stopped);
    }

    /// <summary>The ids among the given ones that are currently disabled.</summary>
    public ISet<int> Disabled(IReadOnlyList<int> productIds, CancellationToken cancellationToken) => ForBatches(productIds, cancellationToken, (client, batch) => {
        // Asking only for disabled products makes the server filter, so the returned ids are
        // exactly the disabled ones among the batch.
        var request = NewRequest(startIndex: 0, count: batch.Count);
        request.Ids = Optional.New<IList<int>>([.. batch]);
        request.EnableStateOptions = EnableStateOptions.Disabled.ToOptional();
        request.PropertiesToLoad = ProductProperties.Basic.ToOptional();
        request.PageEntryPropertiesToLoad = ProductPageEntryProperties.None.ToOptional();
        return client.GetProductPage(request).UnwrapValue().Entries.Select(it => it.Product.Id);
    }).ToHashSet();

    /// <summary>Updates one article and returns the api error, or null.</summary>
    public string? Update(int productId, List<IModelUpdateContract<ProductUpdateModel>> updates) {
        using var scope = TokenContext.BeginScope(Token);
        var result = this.Resolve<IProductApiServiceClient>()
            .UpdateProduct(new UpdateProductCommand { EntityId = productId, ModelUpdates = updates });
        // Success gives null; a failure gives the error message, or the error code as text when
        // there is no message.
        return result.IsFailed ? result.Error?.Message ?? result.Error?.ErrorCode.ToString() : null;
    }

    /// <summary>
    /// Saves one article's purchase-quantity settings in the given ou (the session's active one by default)
    /// and returns the api error, or null.
    /// </summary>
    public string? UpdatePurchaseQuantity(int productId, int minQuantity, int maxQuantity, int? deliveryPacketSize, bool warnIfDeliveryPacketSizeIsNotMet, int? organizationalUnitId = null) {
        using var scope = TokenContext.BeginScope(Token);
        // The update is sent for the given ou, or for the session's active ou when none is passed.
        var result = this.Resolve<IProductApiServiceClient>().UpdateProductPurchaseQuantitySettings(new UpdateProductPurchaseQuantitySettingsCommand {
            ProductId = productId,
            OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional(),
            MinQuantity = minQuantity,
            MaxQuantity = maxQuantity,
            DeliveryPacketSize = deliveryPacketSize,
            WarnIfDeliveryPacketSizeIsNotMet = warnIfDeliveryPacketSizeIsNotMet,
        });
        return result.IsFailed ? result.Error?.Message ?? result.Error?.ErrorCode.ToString() : null;
    }

    /// <summary>A variant's purchase quantity as one ou reads it, or null when it can't be read.</summary>
    public ProductVariantPurchaseQuantitySettings? VariantPurchaseQuantity(int variantId, int organizationalUnitId) {
        using var scope = TokenContext.BeginScope(Token);
        var result = this.Resolve<IProductVariantApiServiceClient>().GetProductVariantPurchaseQuantitySettings(new GetProductVariantPurchaseQuantitySettingsRequest { ProductVariantId = variantId, OrganizationalUnitId = organizationalUnitId.ToOptional() });
        // A failed read gives null rather than being unwrapped, so callers can skip variants they
        // can't read.
        return result.IsFailed ? null : result.UnwrapValue().GetValueOrDefault();
    }
}
