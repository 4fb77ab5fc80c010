/*
 * Works out which products an id-set cleanup filter still clears, deletes single products and
 * lists stock journals for the sync tool. CleanupIds starts from every id the base filter matches
 * and shrinks that pool with further server id queries, one stage per configured criterion,
 * recording each stage's count as a funnel step. The ascending result and its funnel are cached
 * under the filter's key for a limited time, and ForgetIdSet drops that cache. DeleteProduct turns
 * the server's result code into a deleted, in-use or failure triple. Journal lookups filter drafts
 * by kind and hide hidden ones; the starting-stock list queries each unit, keeps the first journal
 * per id and sorts by display name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk
{
   public sealed partial class ProductBulkClient : IThrottledBulkClient
   {
      /// <summary>
      /// Holds the key of the filter that produced it, when it was built, the ascending survivor
      /// ids and their funnel; null means nothing is cached.
      /// </summary>
      private (string Key, DateTime CachedAtUtc, IReadOnlyList<int> Ids, BulkCleanupFunnel? Funnel)? _cleanupCache;

      /// <summary>How the cached survivor list's cleanup narrowed its `CleanupIds` pool.</summary>
      public BulkCleanupFunnel? LastCleanupFunnel { get; private set; }

      const int PageSize = 100;
      const int Parallelism = 4;
      private readonly ModelController _modelController;
      const int LayerPageSize = 100;
      const int StockEntryBatchSize = 200;

      const ProductProperties EditProperties =
         ProductProperties.Barcodes
         | ProductProperties.AttributeValues
         | ProductProperties.ProductInfoForBarcode
         | ProductProperties.ProductImages
         | ProductProperties.Manufacturer
         | ProductProperties.Location
         | ProductProperties.SeoProperties
         | ProductProperties.WebProperties;

      const int UsageBatchSize = 100;

      /// <summary>
      /// Drop the cached cleanup id list, so the next <c>CleanupIds</c> call re-filters rather than
      /// reusing an earlier answer.
      /// </summary>
      public void ForgetIdSet() => _cleanupCache = null;

      /// <summary>
      /// The ids the cleanup filter still clears, in ascending order, for the delete step to walk.
      /// Null when the filter is not an id-set search.
      /// </summary>
      internal IReadOnlyList<int>? CleanupIds(
         ProductBulkFilter filter,
         ProductBulkCatalog catalog,
         CancellationToken cancellationToken,
         IProgress<BulkSearchProgress>? progress = null)
      {
         // Any other filter also clears the last funnel, so LastCleanupFunnel never shows steps
         // from an earlier id-set run.
         if (!filter.IsIdSetSearch)
         {
            LastCleanupFunnel = null;
            return null;
         }

         // The key depends on the filter alone, with no scope, so equal filters share one cached
         // answer.
         var key = BulkCleanup.KeyOf(filter, scope: null);
         // A hit needs both the same key and an age under BulkCleanup.IdSetKeptFor; the funnel is
         // restored with the ids so the two always describe the same run.
         if (_cleanupCache is { } cached
            && cached.Key == key
            && DateTime.UtcNow - cached.CachedAtUtc < BulkCleanup.IdSetKeptFor)
         {
            LastCleanupFunnel = cached.Funnel;
            return cached.Ids;
         }

         // The token scope covers every server call below and ends when the method returns.
         using var tokenScope = TokenContext.BeginScope(Token);

         IProductApiServiceClient productClient = Resolve<IProductApiServiceClient>();
         // The request is built and filtered once; each id query takes its filter from it through
         // FilterOf and then adds only its own narrowing.
         var request = NewRequest(startIndex: 0, count: 1);
         filter.ApplyTo(request, catalog);
         // Each call is one server id query, in the active unit unless a unit id is passed.
         HashSet<int> idsWhere(Action<ProductFilterModel> narrow, int? organizationalUnitId = null)
            => ProductIds(productClient, request, narrow, organizationalUnitId, cancellationToken);

         // An empty narrowing yields every id the base filter matches; every later stage only
         // intersects or subtracts, so this pool never grows.
         var survivors = idsWhere((_) =>
         {
         });

         // The funnel: one line per match count, for the operator to read.
         var steps = new List<BulkCleanupStep>();
         // Only the fractional-quantity step can be marked as capped; every other step records
         // Capped false.
         steps.Add(new BulkCleanupStep("BulkFunnelMatching", survivors.Count, null, Capped: false));

         // CutOff merges the years and date settings; a null result skips this stage entirely.
         var createdCutOff = BulkCleanup.CutOff(filter.CreatedYears, filter.CreatedBefore);
         if (createdCutOff.HasValue)
         {
            var before = createdCutOff.Value;
            survivors.IntersectWith(idsWhere((model) => model.CreatedAt = BulkCleanup.CreatedBefore(before).ToOptional()));
            steps.Add(new BulkCleanupStep("BulkFunnelCreatedBefore", survivors.Count, before, Capped: false));
         }

         var inactiveCutOff = BulkCleanup.CutOff(filter.InactiveYears, filter.InactiveSince);
         if (inactiveCutOff.HasValue)
         {
            var since = inactiveCutOff.Value;
            // Products with no stock date at all count as inactive too, so each inactivity set is
            // a union of "before the cut-off" and "never".
            var noStockSince = idsWhere((model) => model.LastStockDateFilter = BulkCleanup.Before(since).ToOptional());
            noStockSince.UnionWith(idsWhere((model) => model.LastStockDateFilter = BulkCleanup.Never().ToOptional()));
            var noSettlementSince = idsWhere((model) => model.LastSettlementDateFilter = BulkCleanup.Before(since).ToOptional());
            noSettlementSince.UnionWith(idsWhere((model) => model.LastSettlementDateFilter = BulkCleanup.Never().ToOptional()));

            // Surviving both intersections means a product has had neither stock nor settlement
            // since the cut-off.
            survivors.IntersectWith(noStockSince);
            survivors.IntersectWith(noSettlementSince);

            // Movement is checked per organizational unit; without any, the active unit is checked.
            var moved = new HashSet<int>();
            // When the catalog lists no units, DefaultIfEmpty supplies the active unit with an
            // empty name, so at least one unit is always checked.
            foreach (var (unitId, _) in catalog.OrganizationalUnits.DefaultIfEmpty((OrganizationalUnitId, string.Empty)))
            {
               // Each query sets only one of the four operation dates; after the union, a product
               // counts as moved if any one of them falls since the cut-off in any unit.
               var movementSince = new Action<ProductLastOperationDatesFilter>[]
               {
                  (dates) => dates.LastSaleDateFilter = BulkCleanup.Since(since).ToOptional(),
                  (dates) => dates.LastPurchaseDateFilter = BulkCleanup.Since(since).ToOptional(),
                  (dates) => dates.LastRemovalDateFilter = BulkCleanup.Since(since).ToOptional(),
                  (dates) => dates.LastAdditionDateFilter = BulkCleanup.Since(since).ToOptional(),
               };

               foreach (var movement in movementSince)
               {
                  moved.UnionWith(idsWhere((model) =>
                  {
                     // A fresh dates object per query keeps one movement's date out of the next
                     // query's filter.
                     var dates = new ProductLastOperationDatesFilter();
                     movement(dates);
                     model.LastOperationDatesFilter = dates.ToOptional();
                  }, unitId));
               }
            }

            // Moved ids are removed only after all units are checked; for example, 50 survivors
            // with 8 of them moved leaves 42.
            survivors.ExceptWith(moved);
            steps.Add(new BulkCleanupStep("BulkFunnelNoMovement", survivors.Count, since, Capped: false));
         }

         var unchangedCutOff = BulkCleanup.CutOff(filter.UnchangedYears, filter.UnchangedSince);
         if (unchangedCutOff.HasValue)
         {
            var since = unchangedCutOff.Value;
            // Products modified after the cut-off are the ones removed here, leaving only those
            // unchanged since.
            var changed = idsWhere((model) => model.ModifiedAfter = since.ToOptional());
            survivors.ExceptWith(changed);
            steps.Add(new BulkCleanupStep("BulkFunnelUnchanged", survivors.Count, since, Capped: false));
         }

         // Both means no fractional stage and no funnel step for it.
         if (filter.FractionalQuantity != BoolFilterOptions.Both)
         {
            var allowFractional = filter.FractionalQuantity == BoolFilterOptions.Yes;
            (var eligible, var full) = FractionalQuantityMatches(survivors.OrderBy((it) => it).ToList(), allowFractional, maxFound: BulkCleanup.MaxIdSet, progress, cancellationToken);
            // The check walks the survivors in ascending order and stops at BulkCleanup.MaxIdSet
            // matches; its full flag becomes the step's Capped mark.
            survivors.IntersectWith(eligible);
            steps.Add(new BulkCleanupStep(allowFractional ? "BulkFunnelFractionalAllowed" : "BulkFunnelFractionalNotAllowed", survivors.Count, null, Capped: full));
         }

         // The delete step walks ids in ascending order; this same list is both cached and
         // returned.
         var cleared = survivors.OrderBy((it) => it).ToList();
         var funnel = new BulkCleanupFunnel(steps);
         // The current time is stored so the cache expires IdSetKeptFor after this run.
         _cleanupCache = (key, DateTime.UtcNow, cleared, funnel);
         LastCleanupFunnel = funnel;
         return cleared;
      }

      /// <summary>
      /// The ids the request's filter matches after <paramref name="narrow"/> has added its criteria, in the given unit.
      /// </summary>
      private HashSet<int> ProductIds(IProductApiServiceClient productClient, GetProductPageRequest request, Action<ProductFilterModel> narrow, int? organizationalUnitId, CancellationToken cancellationToken)
      {
         // Checked before every query, so a cancellation takes effect between the many id queries
         // of one cleanup.
         cancellationToken.ThrowIfCancellationRequested();
         var filter = BulkCleanup.FilterOf<ProductFilterModel>(request);
         narrow(filter);
         // Without an explicit unit the query falls back to the active unit; the ids become a set
         // so callers can intersect and subtract them.
         return productClient.GetProductIds(new GetProductIdsRequest { Filter = filter, OuId = (organizationalUnitId ?? OrganizationalUnitId).ToOptional() }).UnwrapValue().ToHashSet();
      }


      /// <summary>
      /// Marks one product as deleted.
      /// </summary>
      /// <returns>
      /// <c>(Deleted: it is gone, whether just now or by an earlier click; InUse: the server refused
      /// it because it is still in use; Failure)</c>.
      /// </returns>
      public (bool Deleted, bool InUse, string? Failure) DeleteProduct(int productId, Func<string, string> text)
      {
         using var scope = TokenContext.BeginScope(Token);
         var response = Resolve<IProductApiServiceClient>().DeleteProduct(new DeleteProductCommand { ProductId = productId });
         // A failed call reports the error message, or the error code's name when there is no
         // message.
         if (response.IsFailed)
            return (false, false, response.Error?.Message ?? response.Error?.ErrorCode.ToString());

         // Already-marked counts as deleted, so repeating a delete still reports success; in-use
         // and not-found get texts from the caller's lookup, and any other code is reported by its
         // name.
         return response.UnwrapValue().Code switch
         {
            MarkAsDeletedResultCode.Success or MarkAsDeletedResultCode.EntityIsAlreadyMarkedAsDeleted => (true, false, null),
            MarkAsDeletedResultCode.EntityIsInUse => (false, true, text("BulkDeleteInUse")),
            MarkAsDeletedResultCode.EntityNotFound => (false, false, text("BulkDeleteNotExists")),
            var other => (false, false, other.ToString()),
         };
      }

      /// <summary>The journals accepted as the reason behind an adjustment story.</summary>
      public IReadOnlyList<StockJournal> StockAdjustmentJournals()
         => StockJournals(StockDraftKind.StockAdjustment);

      /// <summary>
      /// The journals accepted as the reason behind a beginning-stock story: the adjustment ones and
      /// the settlement ones, across the given units.
      /// </summary>
      public IReadOnlyList<StockJournal> StartingStockJournals(IReadOnlyCollection<int> organizationalUnitIds)
         => (organizationalUnitIds.Count == 0 ? new int?[] { null } : organizationalUnitIds.Select((it) => (int?)it))
            .SelectMany((unit) => StockJournals(unit, StockDraftKind.StockAdjustment, StockDraftKind.Settlement))
            .GroupBy((it) => it.Id)
            .Select((it) => it.First())
            .OrderBy((it) => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
            .ToList();

      /// <summary>
      /// With no unit, the request carries no unit filter and drafts of every unit come back.
      /// </summary>
      private IReadOnlyList<StockJournal> StockJournals(params StockDraftKind[] kinds)
         => StockJournals(null, kinds);

      /// <summary>One unit's drafts — the server filters by the entry's own unit, and takes it singular.</summary>
      private IReadOnlyList<StockJournal> StockJournals(int? organizationalUnitId, params StockDraftKind[] kinds)
      {
         using var scope = TokenContext.BeginScope(Token);
         var request = new GetAllStockDraftsInfoRequest();
         // The server takes one unit per request, which is why the starting-stock list calls this
         // once per unit.
         if (organizationalUnitId.HasValue)
            request.BelongsToOrganizationalUnitId = organizationalUnitId.Value.ToOptional();

         // Hidden drafts and other kinds are dropped; a missing display name becomes "#" plus the
         // id, e.g. draft 12 shows as "#12", and sorting ignores case in the current culture.
         return Resolve<IStockDraftApiServiceClient>().GetAllStockDraftsInfo(request).UnwrapValue()
            .Select((it) => it.StockDraft)
            .Where((it) => kinds.Contains(it.Kind) && !it.IsHidden)
            .Select((it) => new StockJournal(it.Id, it.DisplayName ?? $"#{it.Id}", it.OrganizationalUnitId, it.IsAutoBookPossible, it.Kind, it.GenerateAccountingEntries))
            .OrderBy((it) => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
      }
   }
}
