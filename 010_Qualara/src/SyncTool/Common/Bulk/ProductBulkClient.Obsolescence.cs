/*
 * Reads product, stock and booking data for write-downs, and writes tags, appendices and bookings,
 * all through service clients resolved per call inside a token scope. ObsolescenceCandidates
 * collects in-stock product ids and reads them as pages in parallel slices through ForBatches and
 * NewRequest. ObsolescenceLayers reads availability per product, then loads the referenced stock
 * entries in batches. Booking is a sequence: CreateObsolescenceAppendix returns the appendix
 * number that BookObsolescenceAppendix books, and the requisition id that booking returns is what
 * ObsolescenceBookingState polls.
 */
using System.Text.RegularExpressions;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync;

namespace Qualara.SyncTool.Common.Bulk;

public sealed partial class ProductBulkClient
{
    // Paged requests page over a sort, so two pages of the same query must not
    // disagree about their order. Products are read in a stable order by id.
    private Qualara.Inventory.Web.ServiceClients.GetProductPageRequest NewRequest(int startIndex, int count, int? organizationalUnitId = null)
    {
        // A given organizationalUnitId overrides the client's own unit for this one request.
        // Callers may widen the loaded properties afterwards, because the Optional values set here
        // are read back through Value.
        return new Qualara.Inventory.Web.ServiceClients.GetProductPageRequest
        {
            Offset = startIndex,
            Count = count,
            OrganizationalUnitId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional(),
            PropertiesToLoad = (ProductProperties.AttributeValues
                                | ProductProperties.ProductInfoForBarcode
                                | ProductProperties.Location)
                .ToOptional(),
            PageEntryPropertiesToLoad = (ProductPageEntryProperties.PurchaseQuantitySettings
                                         | ProductPageEntryProperties.OverridableProperties
                                         | ProductPageEntryProperties.SearchTags)
                .ToOptional(),
            // Without an explicit sort the server applies its own, which is not
            // stable between two requests; the same product then appears on two
            // pages and another never shows at all. Sort by identifier.
            SortInfo =
            [
                new ProductSortInfo
                    { Property = ProductSortProperty.Identifier, SortDirection = Qualara.Core.Contract.Api.SortDirection.Ascending }
            ]
        };
    }

    // Runs a product query per slice of ids, keeping the per-query row limit
    // satisfied however the caller's page is sized.
    private List<T> ForBatches<T>(IReadOnlyList<int> ids,
        CancellationToken cancellationToken,
        Func<IProductApiServiceClient, IReadOnlyList<int>, IEnumerable<T>> load,
        IProgress<BulkSearchProgress>? progress = null)
    {
        // The token is read once here, and each worker opens its own scope with it, since the work
        // body runs outside this method's call path.
        var token = Token;
        // Example: 250 ids give three slices of 100, 100 and 50.
        var batches = ids.Chunk(100).ToList();
        // Each slice stores its rows at its own index, so the result keeps the order of ids
        // whatever order the slices finish in.
        var results = new List<T>[batches.Count];
        var done = 0;
        var found = 0;
        new AdaptiveParallel(Parallelism).ForEachInRounds(Enumerable.Range(0, batches.Count).ToList(), 8, i =>
        {
            using var _ = TokenContext.BeginScope(token);
            var rows = load(Resolve<IProductApiServiceClient>(), batches[i]);
            // The lock serialises both the store and the counters, so progress reports never skip
            // or repeat a count; found is the running total of rows kept.
            lock (results)
            {
                results[i] = rows.ToList();
                progress?.Report(new BulkSearchProgress(++done, batches.Count, found += results[i].Count));
            }
        }, cancellationToken);
        return results.SelectMany(rows => rows).ToList();
    }

    public IReadOnlyList<StockJournal> DeprecationJournals()
        => StockJournals(StockDraftKind.Deprecation);

    /// <summary>
    /// Returns only products that have availability rows; a product whose rows all hold zero FIFO
    /// stock is still a key, with an empty list.
    /// </summary>
    public IReadOnlyDictionary<int, IReadOnlyList<ObsolescenceLayer>> ObsolescenceLayers(
        IReadOnlyList<int> productIds, IProgress<BulkSearchProgress>? progress,
        CancellationToken cancellationToken)
    {
        var token = Token;
        var items = new Dictionary<int, List<GetProductAvalabilityResultItem>>();
        var layers = new AdaptiveParallel(Parallelism);
        var done = 0;
        // The initial report shows zero of the total before any worker runs.
        progress?.Report(new BulkSearchProgress(0, productIds.Count, 0));
        layers.ForEachInRounds(productIds, 20, productId =>
        {
            using var _ = TokenContext.BeginScope(token);
            var read = AvailabilityLayers(productId, cancellationToken);
            lock (items)
            {
                // Products with no availability rows are left out of the result entirely, and the
                // third progress value counts only the products kept.
                if (read.Count > 0)
                {
                    items[productId] = read;
                }

                progress?.Report(new BulkSearchProgress(++done, productIds.Count, items.Count));
            }
        }, cancellationToken);

        // Several layers can point at the same stock entry, so ids are deduplicated before
        // batching.
        var entryIds = items.Values.SelectMany(it => it).Select(it => it.StockEntryId).Distinct().ToList();
        var entries = new Dictionary<int, StockEntry>();
        layers.ForEachInRounds(entryIds.Chunk(StockEntryBatchSize).ToList(), 8, batch =>
        {
            using var _ = TokenContext.BeginScope(token);
            var read = Throttle.Measure("read", cancellationToken,
                () => Resolve<IStockEntryApiServiceClient>().GetStockEntriesByIds(
                    new GetStockEntriesByIdsRequest { Ids = batch.ToList() }).UnwrapValue());
            lock (entries)
            {
                // Failed items in a batch are skipped, and their layers are later built with no
                // entry, since GetValueOrDefault yields null for a missing key.
                foreach (var it in read.Where(it => it.IsSuccess()))
                {
                    entries[it.Key] = it.UnwrapValue();
                }
            }
        }, cancellationToken);
        return items.ToDictionary(it => it.Key, it => (IReadOnlyList<ObsolescenceLayer>)(it.Value
            .Where(item => item.FifoStockCount > 0)
            .Select(item => ToLayer(item, entries.GetValueOrDefault(item.StockEntryId)))
            .ToList()));
    }

    /// <summary>
    /// A product is a candidate if any of three tests holds: its original stock date is on or
    /// before cutOff, it is already written down, or it carries one of classTagIds. With no cutOff
    /// only the last two tests apply.
    /// </summary>
    public IReadOnlyList<ProductRow> ObsolescenceCandidates(DateTimeOffset? cutOff,
        IReadOnlySet<int> classTagIds, IReadOnlySet<int> writtenDownProductIds, ProductBulkCatalog catalog,
        IProgress<BulkSearchProgress>? progress, CancellationToken cancellationToken)
    {
        IReadOnlyList<int> ids;
        using (TokenContext.BeginScope(Token))
        {
            // Only in-stock products of the client's unit are listed, enabled or not; the pages
            // read afterwards are restricted to exactly these ids.
            ids = Resolve<IProductApiServiceClient>().GetProductIds(new GetProductIdsRequest
            {
                Filter = new ProductFilterModel
                {
                    AvailabilityOptionsTotal = StockAvailabilityFilterOptions.InStock.ToOptional(),
                    EnableStateOptions = EnableStateOptions.All.ToOptional()
                },
                OuId = OrganizationalUnitId.ToOptional()
            }).UnwrapValue().ToList();
        }

        return ForBatches(ids, cancellationToken, (client, batch) =>
        {
            // Offset 0 with Count equal to the slice size asks for the whole slice on one page.
            var request = NewRequest(0, batch.Count);
            request.Ids = Optional.New<IList<int>>(batch.ToList());
            request.EnableStateOptions = EnableStateOptions.All.ToOptional();
            // Adds the original stock date to the entry properties set by NewRequest, because the
            // cutOff test reads it.
            request.PageEntryPropertiesToLoad =
                (request.PageEntryPropertiesToLoad.Value | ProductPageEntryProperties.OriginalStockDate).ToOptional();
            return client.GetProductPage(request).UnwrapValue().Entries.Where(entry =>
                    (cutOff is { } date
                     && !(entry.StockInfo?.OriginalStockDate?.Value is { } original && original > date))
                    || writtenDownProductIds.Contains(entry.Product.Id)
                    || (entry.SearchTags?.Value ?? []).Any(tag => classTagIds.Contains(tag.Id)))
                .Select(entry => ProductRow.From(entry, catalog, OrganizationalUnitId));
        }, progress);
    }

    // Products that already carry a deprecation by their presence on booked
    // entries of the deprecation journals whose description holds the word.
    public IReadOnlySet<int> ObsolescenceWrittenDownProductIds(IEnumerable<int> deprecationJournalIds,
        CancellationToken cancellationToken)
    {
        using var scope = TokenContext.BeginScope(Token);
        var client = Resolve<IStockDraftEntryApiServiceClient>();
        var already = new HashSet<int>();
        foreach (var journalId in deprecationJournalIds)
        {
            // Pages of 100 are read until one comes back short. A journal holding exactly 200
            // matching entries therefore costs a third request that returns nothing.
            var offset = 0;
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var page = Throttle.Measure("read", cancellationToken, () => client.GetStockDraftEntriesPage(
                    new GetStockDraftEntriesPageRequest
                    {
                        StockDraftId = journalId.ToOptional(),
                        Description = "Ukurans".ToOptional(),
                        IsBookedOptions = BoolFilterOptions.Yes.ToOptional(),
                        Offset = offset,
                        Count = 100
                    }).UnwrapValue().Entries);
                // Entries with no product are ignored, and a product found in several journals is
                // kept once by the set. No journal ids gives an empty set.
                already.UnionWith(page.Where(it => it.Product != null).Select(it => it.Product!.Id));
                if (page.Count < 100)
                {
                    break;
                }

                offset += 100;
            }
        }

        return already;
    }

    /// <summary>A tag name as it is compared: trimmed, single-spaced and without case.</summary>
    private static string StandardCase(string? name) =>
        string.Join(' ', (name ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToUpperInvariant();

    // Names already taken are skipped rather than repeated, and the names
    // created are returned.
    public IReadOnlyList<string> EnsureObsolescenceTags()
    {
        using var _ = TokenContext.BeginScope(Token);
        var created = new List<string>();
        var types = Resolve<ISearchTagTypeApiServiceClient>();
        var names = Resolve<ISearchTagApiServiceClient>();

        // The tag type is matched by trimmed display name, ignoring case under the current
        // culture. The name of a newly created type is reported in the created list as well.
        var typeId = types.GetAllSearchTagTypes(new GetAllSearchTagTypesRequest())
                         .UnwrapValue().FirstOrDefault(it =>
                             string.Equals(it.DisplayName?.Trim(), "Ukurans",
                                 StringComparison.CurrentCultureIgnoreCase))?.Id;
        if (typeId == null)
        {
            typeId = types.CreateSearchTagType(new CreateSearchTagTypeCommand
                { DisplayName = "Ukurans" }).UnwrapValue();
            created.Add("Ukurans");
        }

        // Existing names are normalised the same way as the standard names, so differences in
        // spacing or case alone do not cause a second tag to be created.
        var existing = names.GetAllSearchTags(new GetAllSearchTagsRequest { SearchTagTypeId = typeId.Value.ToOptional() })
            .UnwrapValue().Select(it => StandardCase(it.DisplayName)).ToHashSet();
        foreach (var tag in Obsolescence.StandardTagNames.Where(it => !existing.Contains(StandardCase(it))))
        {
            names.CreateSearchTag(new CreateSearchTagCommand { SearchTagTypeId = typeId.Value, DisplayName = tag })
                .EnsureSuccess();
            created.Add(tag);
        }

        return created;
    }

    public (int Id, int AppendixNo) CreateObsolescenceAppendix(int stockDraftId, string description)
    {
        using var _ = TokenContext.BeginScope(Token);
        // Runs with no cancellation token and is measured as a write. The returned AppendixNo is
        // the value BookObsolescenceAppendix selects entries by.
        var appendix = Throttle.Measure("write", CancellationToken.None, () => Resolve<IStockAppendiciesApiServiceClient>()
            .CreateStockAppendix(new CreateStockAppendixCommand
            {
                StockDraftId = stockDraftId,
                Description = description.ToOptional()
            }).UnwrapValue());
        return (appendix.Id, appendix.AppendixNo);
    }

    // The booking call's own result does not say the requisition started, so
    // its result code is checked as well.
    public (int? RequisitionId, string? Error) BookObsolescenceAppendix(int stockDraftId, int appendixNo,
        Func<string, string> text)
    {
        using var _ = TokenContext.BeginScope(Token);
        // Books only the draft entries on the single appendix numbered appendixNo.
        var booked = Resolve<IStockDraftApiServiceClient>().BookStockDraftEntries(
            new BookStockDraftEntriesCommand
            {
                StockDraftId = stockDraftId,
                Criteria = new AppendixOrFilter
                {
                    AppendixNumbers = new AppendixNumbersCriteria { AppendixNumbers = [appendixNo] }.ToOptional()
                }
            });
        if (booked.IsFailed)
        {
            // A failed call gives the error message, or the error code's name when there is no
            // message.
            return (null, booked.Error?.Message ?? booked.Error?.ErrorCode.ToString());
        }

        var started = booked.UnwrapValue();
        // A pending requisition and a validation failure map to texts looked up through text by
        // key. Any other code returns its enum name as the error.
        return started.Code switch
        {
            // Started with no error message is the success state.
            BookStockDraftEntriesResultCode.Started => (started.RequisitionId, null),
            BookStockDraftEntriesResultCode.PendingRequisitionExists =>
                (null, text("BulkObsolescenceBookPending")),
            BookStockDraftEntriesResultCode.ValidationFailed =>
                (null, text("BulkObsolescenceBookInvalid")),
            var other => (null, other.ToString())
        };
    }

    /// <summary>
    /// Done is false only while the requisition is in progress. Any state other than in-progress or
    /// success counts as finished with an error.
    /// </summary>
    public (bool Done, string? Error) ObsolescenceBookingState(int requisitionId)
    {
        using var _ = TokenContext.BeginScope(Token);
        var state = Resolve<IStockDraftApiServiceClient>()
            .GetStockBookingOperationState(new GetStockBookingOperationStateRequest { Id = requisitionId })
            .UnwrapGetResultValue();
        return state.State switch
        {
            StockBookingRequisitionStateKind.InProgress => (false, null),
            StockBookingRequisitionStateKind.Success => (true, null),
            _ => (true, $"{state.ResultCode?.ToString() ?? state.State.ToString()}: {PlainText(state.HtmlErrorMessage)}"
                .TrimEnd(' ', ':'))
        };
    }

    private static string PlainText(string? html)
    {
        if (string.IsNullOrWhiteSpace(html))
        {
            return string.Empty;
        }

        // Line breaks become ", " before the other tags are removed, and the edges are then
        // trimmed of spaces and commas. Example: "A<br/>B<b></b><br>" becomes "A, B, " and finally
        // "A, B".
        return Regex.Replace(Regex.Replace(html, "<br\\s*/?>", ", ", RegexOptions.IgnoreCase),
            "<[^>]+>", string.Empty).Trim([' ', ',']);
    }
}
