/*
 * Reads a product's card from the remote product, sales-price, stock and media services and writes
 * edits back, all through access.Session.CallAsync. LoadAsync makes four reads in sequence and
 * shapes them into price, barcode and stock rows plus an ordered list of image ids. It uses the
 * register's organisational unit from access, and the stock location and store names from catalog.
 * SetCurrentPriceAsync reloads the card to find the price level and its organisational unit, then
 * writes through SetPricesAsync. Detail and barcode edits each go through UpdateAsync as one
 * UpdateProductCommand.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;

using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

/// <summary>The product card's reads and writes against the house's services: catalogue,
///                 prices, stock and images.</summary>
public sealed class ProductCards(RegisterAccess access, SnapshotCatalog catalog)
{
    // The barcode's Kind, spelled for the label.
    private static readonly Dictionary<ProductBarCodeKind, string> KindNames = new()
    {
        [ProductBarCodeKind.ProductIdentifier] = "Produktnummer",
        [ProductBarCodeKind.UserDefined] = "Egen",
        [ProductBarCodeKind.GlobalTradeItemNumber] = "EAN",
        [ProductBarCodeKind.VariantIdentifier] = "Variantnummer",
        [ProductBarCodeKind.InstanceIdentifier] = "Serienummer",
        [ProductBarCodeKind.InternalId] = "Intern",
        [ProductBarCodeKind.VariantGlobalTradeItemNumber] = "Variant-EAN",
    };

    /// <summary>Loads a product's card: details, prices, barcodes, stock and images.</summary>
    public async Task<ProductCardData> LoadAsync(int productId)
    {
        // The four reads run one after another, each awaited before the next starts, so the card
        // costs four round trips.
        var product = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductAsync(
                new GetProductRequest { Id = productId })).UnwrapValue().UnwrapValue(), nameof(LoadAsync));
        var prices = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<ISalesPriceApiServiceAsyncClient>().GetProductSalesPricesModelAsync(
                new GetProductSalesPricesModelRequest
                {
                    ProductId = productId.ToOptional(),
                    OrganizationalUnitId = access.OrganizationalUnitId.ToOptional(),
                })).UnwrapValue().UnwrapValue(), nameof(LoadAsync));
        // FirstOrDefault makes info null when no info comes back, so only its CostPrice is read,
        // through info?.
        var info = await access.Session.CallAsync(async clients => (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductInfosAsync(
            new GetProductInfosRequest { Ids = [productId], OrganizationUnitId = access.OrganizationalUnitId.ToOptional() }))
               .UnwrapValue().FirstOrDefault(), nameof(LoadAsync));
        var overview = await access.Session.CallAsync(async clients =>
            (await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetProductAvailabilityOverviewAsync(
                new GetProductAvailabilityOverviewRequest { ProductId = productId })).UnwrapValue().UnwrapValue(), nameof(LoadAsync));
        // When there is no preferences model, current is null and no price row is marked current.
        var current = prices.PreferencesModel?.CurrentSalesPriceTypeId;
        // Ordinal prices come first, then interval prices that carry an amount. Interval rows are
        // always read-only. An ordinal row is read-only when its amount is immutable or it is
        // current on another level. For example, an ordinal type 3 with current 3 gives IsCurrent
        // true.
        var priceRows = prices.OrdinalSalesPriceModels
            .Select(it => new PriceRow(it.SalesPriceType.Id, it.SalesPriceType.DisplayName, it.Amount,
                it.SalesPriceType.Id == current, it.IsAmountImmutable || it.IsCurrentOnOtherLevel,
                IsInterval: false, IsActive: true))
            .Concat(prices.IntervalSalesPriceModels
                .Where(it => it.Amount.HasValue)
                .Select(it => new PriceRow(it.SalesPriceType.Id, it.SalesPriceType.DisplayName, it.Amount,
                    it.SalesPriceType.Id == current, IsReadOnly: true, IsInterval: true, it.IsIntervalSalesPriceActive)))
            .ToList();
        // The product's barcodes, product-bound ones only, with their kinds spelled for the label.
        string KindName(ProductBarCodeKind kind) => KindNames.GetValueOrDefault(kind, "Stregkode");
        // Barcodes tied to a product instance are dropped. A kind missing from KindNames is
        // labelled "Stregkode".
        var barcodes = (product.BarCodes ?? [])
            .Where(it => it.ProductInstanceId == null)
            .Select(it => new BarcodeRow(it.Id, it.Code, KindName(it.Kind), it.ProductVariantId))
            .ToList();
        // Primary images sort first, because true sorts ahead of false when descending.
        // Product-level images come before variant images, then images go by Order, with
        // MediaItemId as the last tie-break. For example, a non-primary product image with Order 1
        // precedes a non-primary variant image with Order 0.
        var images = (product.ProductImages ?? [])
            .OrderByDescending(it => it.IsPrimary)
            .ThenBy(it => it.ProductVariantId != null)
            .ThenBy(it => it.Order)
            .ThenBy(it => it.MediaItemId)
            .Select(it => it.MediaItemId).ToList();
        // The stock location falls back to the register's own organisational unit when the
        // snapshot names none.
        var stockOu = catalog.StockOrganizationalUnitId ?? access.OrganizationalUnitId;
        // A store's name from the snapshot, falling back to 'Denne butik' or 'Anden butik';
        // the stock location's store is marked.
        string StockStoreName(int ou) =>
            (catalog.StoreName(ou) ?? (ou == access.OrganizationalUnitId ? Texts.L("Denne butik") : Texts.L("Anden butik")))
            + (ou != stockOu ? "" : ou == access.OrganizationalUnitId ? Texts.L(" (her)") : Texts.L(" (butikkens lager)"));
        // Availability is summed per organisational unit. Stores whose sum is zero are dropped,
        // except the stock location, while negative sums are kept.
        var stock = overview.AvailabilityOverviewItems
            .GroupBy(it => it.OrganizationalUnitId)
            .Select(it => new StockRow(it.Key, StockStoreName(it.Key),
                it.Sum(row => row.Available), it.Key == stockOu))
            .Where(it => it.Available != 0 || it.IsThisStore)
            .ToList();
        // When the overview has no entries for the stock location, it is added with 0 available,
        // so the card always shows it.
        if (!stock.Any(it => it.IsThisStore))
        {
            stock.Add(new StockRow(stockOu, StockStoreName(stockOu), 0, true));
        }
        // The stock location comes first, and the others follow by store name, ignoring case under
        // the current culture.
        stock = stock.OrderByDescending(it => it.IsThisStore).ThenBy(it => it.Store,
            StringComparer.CurrentCultureIgnoreCase).ToList();
        // A blank or whitespace description or GTIN becomes null.
        return new(product.Id, product.DisplayName, product.Identifier, string.IsNullOrWhiteSpace(product.Description) ? null : product.Description,
            string.IsNullOrWhiteSpace(product.GlobalTradeItemNumber) ? null : product.GlobalTradeItemNumber,
            info?.CostPrice, product.PhasedOut, product.Category?.DisplayName, prices.PriceOuId,
            priceRows, barcodes, stock, images);
    }

    /// <summary>Stock across the selling site: every store with what it stocks there and
    ///                 what other channels reserve. Read page by page, up to 500 rows.</summary>
    public async Task<IReadOnlyList<StockSummaryRow>> StockSummaryAsync(int productId)
    {
        // At most five pages of 100 are read. When 500 rows are reached, the loop ends without
        // asking for more.
        const int PageSize = 100, MaxRows = 500;
        var rows = new List<StockSummaryRow>();
        var offset = 0;
        // For example, 230 rows come back as pages of 100, 100 and 30, and the short third page
        // ends the loop. With exactly 200 rows, a third call returns an empty page, which ends it.
        while (offset < MaxRows)
        {
            var page = await access.Session.CallAsync(async clients => (await clients
                .Resolve<IStockSummaryApiServiceAsyncClient>().GetProductStockSummaryPageAsync(
                    new GetProductStockSummaryPageRequest { Offset = offset, Count = PageSize, ProductId = productId, GroupByProductInstances = false.ToOptional() })).UnwrapValue().Entries,
                nameof(StockSummaryAsync));
            // A null ProductLocation gives a null location name in the row.
            rows.AddRange(page
                .Select(it => new StockSummaryRow(it.OrganizationalUnitId, it.ProductLocation?.DisplayName, it.AvailableCount, it.Count, it.AddedCount, it.SubtractedCount, it.ReservedCount)));
            // A short page is the tail.
            if (page.Count < PageSize) break;
            offset += PageSize;
        }
        return rows;
    }

    /// <summary>An image's thumbnail as a data URL, or null when the house turns it away.</summary>
    public async Task<string> ImageAsync(int mediaItemId)
    {
        // Only MisaviaRefusedException is turned into null, and any other failure propagates to
        // the caller.
        try
        {
            return await access.Session.CallAsync(async clients =>
            {
                var response = await clients.Resolve<IMediaItemApiServiceAsyncClient>().GetThumbnailStreamAsync(
                    new GetThumbnailStreamRequest { Id = mediaItemId, Size = ThumbnailSize.Size600x350 });
                var image = response.UnwrapValue();
                // The thumbnail response and the buffer are disposed once the base64 string has
                // been built, including when the copy throws.
                using (image)
                using (var buffer = new MemoryStream())
                {
                    // The whole thumbnail is buffered in memory before encoding.
                    await image.Stream.CopyToAsync(buffer);
                    // An empty media type is sent as image/jpeg.
                    return "data:" + (string.IsNullOrEmpty(image.MediaType) ? "image/jpeg" : image.MediaType)
                        + ";base64," + Convert.ToBase64String(buffer.ToArray());
                }
            }, nameof(ImageAsync));
        }
        catch (MisaviaRefusedException) { return null; }
    }

    /// <summary>Writes a product's changed details in one ChangeProductModelUpdate; fields
    ///                 left null stay untouched. Barcodes are separate entities, edited
    ///                 through AddBarcodeAsync / RemoveBarcodeAsync.</summary>
    public Task SaveAsync(int productId, ProductEdit edit) => UpdateAsync(productId,
        [
            new ChangeProductModelUpdate
            {
                // A null field produces a null Optional, which leaves that field untouched. A
                // description or GTIN that is empty after trimming is sent as an Optional holding
                // null, which clears it. The name is trimmed but gets no such blank-to-null
                // handling.
                DisplayName = edit.Name?.Trim().ToOptional(),
                Description = edit.Description is { } description
                    ? new Optional<string> { Value = description.Trim().Length == 0 ? null : description.Trim() } : null,
                GlobalTradeItemNumber = edit.GlobalTradeItemNumber is { } gtin
                    ? new Optional<string?> { Value = gtin.Trim().Length == 0 ? null : gtin.Trim() } : null,
                CostPrice = edit.CostPrice is { } cost ? new Optional<decimal?> { Value = cost } : null,
            },
        ]);

    /// <summary>Writes a new current selling price on the product's current, writable,
    ///                 non-interval price level. Returns false when the product has no such
    ///                 level.</summary>
    public async Task<bool> SetCurrentPriceAsync(int productId, decimal price)
    {
        // The full card is reloaded, all four reads, only to find the writable level and the price
        // organisational unit.
        var card = await LoadAsync(productId);
        // The level must be current, writable and non-interval. Interval rows are already
        // read-only, so the last test only restates that.
        var level = card.Prices.FirstOrDefault(it => it.IsCurrent && !it.IsReadOnly && !it.IsInterval);
        // Nothing is written when no level qualifies.
        if (level == null) return false;
        // The price goes to the organisational unit reported by the price read (PriceOuId), which
        // need not be the register's own unit. It is keyed by that level's price type id.
        await SetPricesAsync(productId, card.PriceOrganizationalUnitId,
            new Dictionary<int, decimal> { [level.TypeId] = price });
        // True only after the write call has completed without throwing.
        return true;
    }

    /// <summary>Writes selling-price amounts as one SetProductSalesPricesCommand against
    ///                 one sales-price organisational level.</summary>
    public Task SetPricesAsync(int productId, int priceOrganizationalUnitId, IReadOnlyDictionary<int, decimal> amounts) =>
        access.Session.CallAsync(async clients => (await clients.Resolve<ISalesPriceApiServiceAsyncClient>().SetProductSalesPricesAsync(
            new SetProductSalesPricesCommand
            {
                ProductId = productId,
                OrganizationalUnitId = priceOrganizationalUnitId.ToOptional(),
                SetSalesPriceModels = amounts.Select(it => new SetSalePriceModel { SalesPriceTypeId = it.Key, Amount = it.Value }).ToArray(),
            })).UnwrapValue(), nameof(SetPricesAsync));

    /// <summary>Adds a barcode to the product.</summary>
    public Task AddBarcodeAsync(int productId, string code) => UpdateAsync(productId,
        [new AddProductBarCodeModelUpdate { Code = code.Trim() }]);

    /// <summary>Removes a barcode again.</summary>
    public Task RemoveBarcodeAsync(int productId, int barcodeId) => UpdateAsync(productId,
        [new RemoveProductBarCodeModelUpdate { BarCodeId = barcodeId }]);

    /// <summary>Issues a product update with the given model updates.</summary>
    private Task UpdateAsync(int productId, List<IModelUpdateContract<ProductUpdateModel>> updates) =>
        access.Session.CallAsync(async clients => (await clients.Resolve<IProductApiServiceAsyncClient>().UpdateProductAsync(
            new UpdateProductCommand { EntityId = productId, ModelUpdates = updates })).UnwrapValue(), nameof(UpdateAsync));
}
