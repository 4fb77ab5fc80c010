namespace Qualara.PointOfSale.OfflinePos.App.Online;

using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;

/// <summary>One physical stock entry (a FIFO layer) of a product.</summary>
public sealed record FifoLayer(
    int StockEntryId,
    string Store,
    string? Variant,
    string? SerialNumber,
    DateTimeOffset StockDate,
    DateTimeOffset OriginalStockDate,
    decimal Count,
    decimal Available,
    decimal? CostPrice,
    decimal? StockValue,
    decimal FifoCount,
    decimal? FifoValue,
    decimal RunningFifoCount,
    decimal? RunningFifoValue);

/// <summary>Server-computed FIFO totals held by the organizational unit.</summary>
public sealed record FifoSummary(
    decimal StockValue,
    decimal AverageCostPrice,
    decimal FifoValue,
    decimal AverageFifoCostPrice);

/// <summary>The stock movement history of a product, over the waiter's data line — the
/// same query Qualara.Inventory runs for the product stock history: every movement of the
/// product on the outlets the data line provides, every unit, not only the units the
/// store still holds. Each layer has its own cost price and stock date, so the running
/// FIFO total matches the stock value the organizational unit reports.</summary>
public sealed class ProductFifo
{
    private readonly RegisterAccess access;
    private readonly SnapshotCatalog catalog;

    /// <summary>The most stock entries a product page loads. A product with more movements
    /// is one the register does not enter, and the history shows only its newest ones.</summary>
    public const int MaxListed = 500;

    private const int PageSize = 100;

    public ProductFifo(RegisterAccess access, SnapshotCatalog catalog)
    {
        this.access = access;
        this.catalog = catalog;
    }

    /// <summary>Loads the newest stock entries of the product and the server-computed FIFO
    /// totals. Throws <see cref="SaperaUnavailableException"/> while the connection is down.</summary>
    public async Task<(IReadOnlyList<FifoLayer> Layers, FifoSummary Summary)> LoadAsync(int productId)
    {
        // The whole load runs as one session call, so a dropped connection fails it as a unit
        // instead of returning part of the pages.
        return await access.Session.CallAsync(async clients =>
        {
            var stockEntries = clients.Resolve<IStockEntryApiServiceAsyncClient>();

            var entries = new List<GetProductAvalabilityResultItem>();
            // Pages are fetched newest first in steps of PageSize; with MaxListed 500 and PageSize
            // 100 the loop asks for at most five pages, offsets 0 to 400.
            for (var offset = 0; offset < MaxListed; offset += PageSize)
            {
                var page = (await stockEntries.GetProductAvailabilityPageAsync(new GetProductAvailabilityPageRequest
                {
                    ProductId = productId, Offset = offset, Count = PageSize
                })).UnwrapValue();
                entries.AddRange(page.Entries);
                // A page shorter than PageSize is the last one, so a product with 230 entries
                // takes three calls and stops there; an empty first page leaves the list empty.
                if (page.Entries.Count < PageSize) break;
            }

            // The totals come from the server rather than from summing the loaded layers, because
            // the list may be cut at MaxListed while the totals cover every entry.
            var totals = (await stockEntries.GetProductsAvailabilitySummaryAsync(
                new GetProductsAvailabilitySummaryRequest { ProductId = productId })).UnwrapValue();

            // Layers keep the server's order and its running FIFO columns unchanged, so the
            // running totals stay consistent with the summary.
            var layers = entries.Select(it => new FifoLayer(
                it.StockEntryId,
                catalog.StoreName(it.OrganizationalUnitId) ?? it.OrganizationalUnitId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                string.IsNullOrWhiteSpace(it.ProductVariantDisplayName) ? null : it.ProductVariantDisplayName,
                string.IsNullOrWhiteSpace(it.ProductInstanceSerialNumber) ? null : it.ProductInstanceSerialNumber,
                it.StockDate, it.OriginalStockDate,
                it.Count, it.AvailableCount, it.CostPrice, it.StockValue,
                it.FifoStockCount, it.FifoStockValue, it.RunningFifoStockCount, it.RunningFifoStockValue)).ToList();

            return (layers, new FifoSummary(totals.StockValue, totals.AvgCostPrice,
                totals.FifoStockValue, totals.AvgFifoCostPrice));
        }, nameof(LoadAsync));
    }
}
