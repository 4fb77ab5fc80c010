/*
 * Fetches a product's availability overview from the stock summary service through the register's
 * session and shapes it for display. HereAsync reduces the overview to one summed quantity at a
 * single stock unit. OfAsync builds titled blocks, one per location and organizational unit. Each
 * block is either a flat list or a grid of quantities across row and column attribute values. Both
 * methods rely on the snapshot catalog for the stock unit override, variant names and store names,
 * and on the register for its own organizational unit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Stock availability for a product: the quantity at this register's stock unit, or
/// blocks per location and store with variants laid out as a grid of row and column
/// attribute values.
/// </summary>
public sealed class Availability
{
    /// <summary>
    /// Supplies the session for every service call and the register's own organizational unit,
    /// which is the fallback stock unit and decides which blocks sort first.
    /// </summary>
    private readonly RegisterAccess register;
    private readonly Qualara.PointOfSale.OfflinePos.Store.SnapshotCatalog catalog;

    public Availability(RegisterAccess access, SnapshotCatalog catalog)
    {
        register = access;
        this.catalog = catalog;
    }

    // Here = available at the catalog's stock unit, falling back to the register's
    // own organizational unit. Null when no item matches.
    public async Task<decimal?> HereAsync(int productId, int? variantId)
    {
        return await register.Session.CallAsync(new Func<IAppContainer, Task<decimal?>>(async clients =>
        {
            IList<Qualara.Inventory.Web.ServiceClients.ProductAvailabilityOverviewItem> items =
                (await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetProductAvailabilityOverviewAsync(new GetProductAvailabilityOverviewRequest { ProductId = productId })).UnwrapValue().UnwrapValue().AvailabilityOverviewItems;
            // The catalog's stock unit wins when set; e.g. with no catalog value and register unit
            // 7, only unit 7 items count.
            int stockUnit = catalog.StockOrganizationalUnitId ?? register.OrganizationalUnitId;
            // A null variantId keeps every item at the stock unit, so a product-level query sums
            // all variant and variantless items together.
            List<Qualara.Inventory.Web.ServiceClients.ProductAvailabilityOverviewItem> here =
                System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(items, it => it.OrganizationalUnitId == stockUnit && (variantId is null || it.VariantId == variantId)));

            // No matching item gives null rather than 0, so callers can tell missing data from
            // zero stock.
            return here.Count == 0 ? null : System.Linq.Enumerable.Sum(here, it => it.Available);
        }), nameof(HereAsync));
    }

    public async Task<IReadOnlyList<AvailabilityBlock>> OfAsync(int productId)
    {
        return await register.Session.CallAsync<IReadOnlyList<AvailabilityBlock>>(async (IAppContainer clients) =>
        {
            Response<GetResult<ProductAvailabilityOverview>> r =
                  await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetProductAvailabilityOverviewAsync(new Qualara.Inventory.Web.ServiceClients.GetProductAvailabilityOverviewRequest { ProductId = productId });
                ProductAvailabilityOverview overview = r.UnwrapValue().UnwrapValue();
                // Returning early skips the location and catalog lookups when there is nothing to
                // show.
                if (overview.AvailabilityOverviewItems.Count == 0) { return Array.Empty<AvailabilityBlock>(); }

                // Only positive ids are sent to the location service; the -1 standard location and
                // other non-positive ids get a fallback label later.
                List<int> idents = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(overview.AvailabilityOverviewItems, it => it.LocationId), it => it > 0)));
                Dictionary<int, string> locations = [];
                // Skips the location service call when no real location ids exist.
                if (idents.Count > 0)
                {
                    var lr = await clients.Resolve<IProductLocationApiServiceAsyncClient>().GetProductLocationsAsync(new GetProductLocationsRequest { Ids = ((IList<int>)idents).ToOptional() });
                    // Entries without a value are dropped, so those locations fall back to the
                    // "Lokation n" label.
                    locations = System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Where(lr.UnwrapValue(), it => it.GetValueOrDefault() != null), it => it.Key, it => it.GetValueOrDefault().DisplayName);
                }
                Dictionary<int, string> variantNames = System.Linq.Enumerable.ToDictionary(catalog.GetVariants(productId), it => it.VariantId, it => it.Name);

                // Only the first dimension of each kind is used, and either may be absent.
                ProductAttributeDimensionInfo? rows = System.Linq.Enumerable.FirstOrDefault(overview.Dimensions, it => it.DimensionKind == ProductAttributeAvailabilityDimensionKind.Row);
                ProductAttributeDimensionInfo? columns = System.Linq.Enumerable.FirstOrDefault(overview.Dimensions, it => it.DimensionKind == ProductAttributeAvailabilityDimensionKind.Column);
                // Maps variant id to its attribute values keyed by attribute id, which dim reads
                // using a dimension's Id.
                Dictionary<int, Dictionary<int, string>> values = System.Linq.Enumerable.ToDictionary(overview.ProductVariantAttributes, it => it.ProductVariantId, it => System.Linq.Enumerable.ToDictionary(it.AttributeValues, value => value.ProductAttributeId, value => value.Value));

                // Gives null when the variant id is null, the dimension is absent, the variant has
                // no attribute entry, or the variant lacks that attribute.
                string? dim(int? variantId, ProductAttributeDimensionInfo? dimension) => variantId is int vid && dimension is not null && values.TryGetValue(vid, out Dictionary<int, string>? h) ? h.GetValueOrDefault(dimension.Id) : null;

                // OrderBy is stable, so groups at the register's own unit come first and the
                // others keep their order of first appearance.
                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.GroupBy(overview.AvailabilityOverviewItems, it => (it.LocationId, it.OrganizationalUnitId)), it => it.Key.OrganizationalUnitId == register.OrganizationalUnitId ? 0 : 1), group =>
                {
                    // Standard location is -1; real ids are positive.
                    string location = locations.GetValueOrDefault(group.Key.LocationId) ?? (group.Key.LocationId == -1 ? "Standard" : $"Lokation {group.Key.LocationId}");
                    string block = $"{location} ({catalog.StoreName(group.Key.OrganizationalUnitId) ?? "anden afdeling"})";
                    List<Qualara.Inventory.Web.ServiceClients.ProductAvailabilityOverviewItem> variants = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(group, it => it.VariantId.HasValue));
                    if (variants.Count == 0 || (rows is null && columns is null))
                    {
                        var flat = variants.Count != 0
                            ? System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(variants, it => (variantNames.GetValueOrDefault(it.VariantId!.Value) ?? $"Variant {it.VariantId}", (IReadOnlyList<decimal>)new Row<decimal>(it.Available))))
                            : new List<(string, IReadOnlyList<decimal>)> { ("I alt", new Row<decimal>(System.Linq.Enumerable.Sum(System.Linq.Enumerable.Where(group, it => !it.VariantId.HasValue), it => it.Available))) };
                        return new AvailabilityBlock(block, "", new Row<string>("Antal"), flat);
                    }
                    // A missing dimension value becomes "", so variants lacking the attribute
                    // share one row; without a row dimension there is a single unnamed row.
                    List<string> rowValues = rows is not null ? System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(variants, it => dim(it.VariantId, rows) ?? ""))) : [""];
                    // Each cell sums the variants matching its row and column values, and
                    // combinations with no variant give 0. Example: S/Red 2, S/Blue 3 and M/Red 1
                    // give rows S and M, columns Red and Blue, and cells S [2,3] and M [1,0].
                    List<string> columnValues = columns is not null ? System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(variants, it => dim(it.VariantId, columns) ?? ""))) : ["Antal"]; var cells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(rowValues, row => (row, (IReadOnlyList<decimal>)System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(columnValues, column => System.Linq.Enumerable.Sum(System.Linq.Enumerable.Where(variants, it => (rows is null || (dim(it.VariantId, rows) ?? "") == row) && (columns is null || (dim(it.VariantId, columns) ?? "") == column)), it => it.Available))))));
                    // The row dimension's display name labels the rows, and the column values
                    // serve as the header.
                    return new AvailabilityBlock(block, rows?.DisplayName ?? "", columnValues, cells);
                }));
            }, nameof(OfAsync));
    }
}
