/*
 * Fetches sold-count snapshots for a list of products from the product service. It maps them into
 * SoldCounts records keyed by product id. Ids are deduplicated and capped, then requested in
 * batches, each batch in its own session call.
 */
using System.Linq;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.App.Online
{
    /// <summary>
    /// Holds the seven snapshot counters, copied field by field in the order the backend names
    /// them.
    /// </summary>
    public sealed record SoldCounts(
        decimal CurrentYear,
        decimal PreviousYear,
        decimal YearBeforePrevious,
        decimal Last3Months,
        decimal Last6Months,
        decimal Last30Days,
        decimal Lifetime);

    // Sold counts of products for the result list, read from the backend's sold count
    // snapshot while online. Products the backend has no snapshot of are absent from the
    // result.
    public sealed class ProductSoldCounts
    {
        private readonly RegisterAccess _access;

        public ProductSoldCounts(RegisterAccess access)
        {
            _access = access;
        }

        public async Task<IReadOnlyDictionary<int, SoldCounts>> ForAsync(IReadOnlyList<int> productIds)
        {
            // Keeps only the first 500 distinct ids in order of first appearance. Ids beyond that
            // are absent from the result, the same as products without a snapshot.
            var ids = productIds.Distinct().Take(500).ToList();
            // Empty input or being offline returns an empty dictionary without any backend call.
            if (ids.Count == 0 || !_access.IsOnline) return new Dictionary<int, SoldCounts>();

            var result = new Dictionary<int, SoldCounts>();
            // Chunk(100) splits 250 ids into batches of 100, 100 and 50. Count equals the batch
            // length, so one page at Offset 0 covers the whole batch.
            foreach (var batch in ids.Chunk(100))
            {
                var entries = await _access.Session.CallAsync(async clients =>
                    (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductPageAsync(new GetProductPageRequest
                    {
                        Offset = 0,
                        Count = batch.Length,
                        Ids = Optional.ToOptional((IList<int>)batch.ToList()),
                        PageEntryPropertiesToLoad = Optional.ToOptional(ProductPageEntryProperties.SoldCounts)
                    })).UnwrapValue().Entries, nameof(ForAsync));
                foreach (var entry in entries)
                {
                    var product = entry.Product;
                    // Entries without a product are skipped, and so are entries whose snapshot or
                    // snapshot value is null. A product appearing twice keeps its last counts.
                    if (product == null) continue;
                    if (entry.SoldCountsSnapshot is { Value: { } counts })
                        result[product.Id] = new SoldCounts(
                            counts.CurrentYearSoldCount, counts.PreviousYearSoldCount, counts.YearBeforePreviousSoldCount,
                            counts.Last3MonthsSoldCount, counts.Last6MonthsSoldCount, counts.Last30DaysSoldCount, counts.LifetimeSoldCount);
                }
            }
            return result;
        }
    }
}
