/*
 * Finds products for the mobile view by barcode or text and returns them as MobileProduct with the
 * variant name appended. A barcode is looked up in the snapshot catalog first and, only on a miss,
 * through the inventory barcode service. Text search runs against the catalog only. The catalog is
 * opened once at construction, and without it every catalog-based lookup returns empty or null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.Mobile;

/// <summary>Artikelsuche für die Mobilansicht: per Barcode im Erfassungsplan (Snapshot) oder online, per
/// Text nur im Erfassungsplan. Ein Treffer führt den Grundartikel mit der Variante.</summary>
public sealed class ProductLookup(
    MobileOptions options, SaperaSession session, UiStall stall)
{
    private readonly SaperaSession ws = session;

    /// <summary>
    /// The catalog is created only when CatalogPath is set and the file exists at construction
    /// time; otherwise it stays null for this instance's lifetime.
    /// </summary>
    private readonly SnapshotCatalog? _catalog =
        options.CatalogPath is { } path && File.Exists(path) ? new SnapshotCatalog(path, stall) : null;

    /// <summary>Ob der Erfassungsplan geöffnet werden konnte - sonst keine Offlinesuche.</summary>
    public bool HasCatalog => _catalog is not null;

    /// <summary>Kundentreffer zu einem Text aus dem Erfassungsplan.</summary>
    public IReadOnlyList<CustomerInfo> SearchCustomers(string text) =>
        _catalog?.SearchCustomers(text, 8) ?? [];

    /// <summary>Artikeltreffer mit Identifier aus dem Erfassungsplan.</summary>
    public IReadOnlyList<ProductHit> SearchHits(string text) =>
        _catalog?.Search(text, 8, default, true) ?? [];

    /// <summary>Der Artikelname zu einer Id für die Suchanzeige - null ohne Katalog oder Eintrag.</summary>
    public string? ProductName(int productId)
    {
        // An InvalidOperationException from the catalog lookup is reported as a missing name
        // (null).
        try { return _catalog?.GetProduct(productId, null).Name; }
        catch (InvalidOperationException) { return null; }
    }

    public async Task<MobileProduct?> FindByBarcodeAsync(string code)
    {
        // A catalog hit returns immediately, so no online call is made.
        if (_catalog?.FindByBarcode(code) is { } hit)
            return new MobileProduct(hit.ProductId, hit.VariantId,
                Name(hit.Name, hit.VariantName), hit.Identifier, hit.Price);
        // Goes online only if the session is online and has a login, whose unit scopes the
        // request.
        if (!ws.IsOnline || ws.Login is not { } login) return null;
        try
        {
            var result = (await ws.CallAsync(
                async clients => (await clients.Resolve<IInventoryBarCodeApiServiceAsyncClient>()
                    .GetInventoryBarCodeDataAsync(new GetInventoryBarCodeDataRequest
                    {
                        BarCode = code,
                        OrganizationalUnitId = login.OrganizationalUnitId.ToOptional(),
                    })).UnwrapValue())).GetValueOrDefault();
            // A response without a product counts as no match.
            if (result?.Product is not { } product) return null;
            return new MobileProduct(product.Id, result.Variant?.Id,
                Name(product.DisplayName, result.Variant?.DisplayName),
                product.ProductIdentifier, product.SalesPrice);
        }
        catch (OfflineException)
        {
            // Losing the connection during the call is treated as no match instead of an error.
            return null;
        }
    }

    public IReadOnlyList<MobileProduct> Search(string text)
    {
        // Needs at least two characters after trimming, so " a " returns an empty list.
        if (_catalog is null || text.Trim().Length < 2) return [];
        // Takes up to 30 hits and drops rows for products that have variants but carry no
        // VariantId, leaving only concrete variants and variantless products.
        return _catalog.Search(text, 30, default, true)
            .Where(it => !it.HasVariants || it.VariantId is not null)
            .Select(it => new MobileProduct(it.ProductId, it.VariantId,
                Name(it.Name, it.VariantName), it.Identifier, it.Price))
            .ToList();
    }

    /// <summary>
    /// For example ("Shirt", "Blue") gives "Shirt, Blue", while a null or empty variant gives
    /// "Shirt".
    /// </summary>
    private static string Name(string name, string? variant) =>
        variant is { Length: > 0 } ? $"{name}, {variant}" : name;
}
