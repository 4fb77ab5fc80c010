/*
 * Fetches stock movements page by page from the inventory entry API and turns each entry into a
 * StockMovement. LoadAsync filters by product and an optional instance. ForCustomerAsync and
 * ForSupplierAsync each build a request for one actor and hand it to ForActorAsync, which also
 * fills in the product's display name. Both loops ask for 100 entries at a time from offset 0,
 * stop on a short page or once the offset reaches 300, and return the list newest first.
 */
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Én lagerbevægelse for en vare: hvor mange der kom ind eller ud, og med hvilken pris.</summary>
public sealed record StockMovement(int Id, DateTimeOffset StockDate, string Store, string Source,
    string? Description, bool IsStock, decimal Count, decimal CostPrice, decimal CostAmount,
    decimal SalesAmount, decimal Margin)
{
    /// <summary>
    /// Set only by ForActorAsync, from the entry's product display name; LoadAsync leaves it null.
    /// </summary>
    public string? Product { get; init; }
}

/// <summary>Henter lagerbevægelser for en vare, en kunde eller en leverandør.</summary>
public sealed class ProductStockHistory
{
    private readonly RegisterAccess access;
    private readonly SnapshotCatalog catalog;

    /// <summary>Hvor mange bevægelser der højst hentes i alt.</summary>
    public const int MaxListed = 300;

    /// <summary>Hvor mange bevægelser der hentes ad gangen.</summary>
    private const int PageSize = 100;

    public ProductStockHistory(RegisterAccess access, SnapshotCatalog catalog)
    {
        this.access = access;
        this.catalog = catalog;
    }

    /// <summary>Historikken for varen, eventuelt begrænset til én instans.</summary>
    public async Task<IReadOnlyList<StockMovement>> LoadAsync(int productId, int? instanceId = null)
        => await access.Session.CallAsync(async clients =>
        {
            var entries = clients.Resolve<IInventoryEntryApiServiceAsyncClient>();

            // API'et har en øvre grænse per svar, så siderne hentes i træk op til grænsen.
            var movements = new List<StockMovement>();
            var offset = 0;

            // Only offsets 0, 100 and 200 are requested. With 250 entries the pages hold 100, 100
            // and 50, and the short third page ends the loop. With 300 or more, the offset becomes
            // 300 after the third full page and no fourth request is sent.
            while (offset < MaxListed)
            {
                var response = await entries.GetInventoryEntryInfoPageAsync(new GetInventoryEntryInfoPageRequest
                {
                    ProductId = productId.ToOptional(),
                    InstanceId = instanceId is { } instance ? instance.ToOptional() : null,
                    Offset = offset,
                    Count = PageSize,
                });

                var page = response.UnwrapValue().Entries;
                movements.AddRange(page.Select(Movement));

                // A page with fewer entries than requested means the end was reached. If the total
                // is an exact multiple of 100 below 300, one extra request comes back empty.
                if (page.Count < PageSize)
                {
                    break;
                }

                offset += PageSize;
            }

            // Sorting happens after all pages are collected, so the result is newest first
            // whatever order the pages arrive in.
            return movements.OrderByDescending(it => it.StockDate).ToList();
        }, nameof(LoadAsync));

    /// <summary>Alt hvad én kunde har købt, på tværs af vare.</summary>
    public Task<IReadOnlyList<StockMovement>> ForCustomerAsync(int customerId)
        => ForActorAsync(new GetInventoryEntryInfoPageRequest
        {
            CustomerActorIds = new List<int> { customerId }.ToOptional<IList<int>>(),
            Offset = 0,
            Count = PageSize,
        });

    /// <summary>Alle bevægelser for én leverandør, på tværs af vare.</summary>
    public Task<IReadOnlyList<StockMovement>> ForSupplierAsync(int supplierId)
        => ForActorAsync(new GetInventoryEntryInfoPageRequest
        {
            SupplierActorIds = new List<int> { supplierId }.ToOptional<IList<int>>(),
            Offset = 0,
            Count = PageSize,
        });

    private async Task<IReadOnlyList<StockMovement>> ForActorAsync(GetInventoryEntryInfoPageRequest request)
        => await access.Session.CallAsync(async clients =>
        {
            var entries = clients.Resolve<IInventoryEntryApiServiceAsyncClient>();

            var movements = new List<StockMovement>();
            var offset = 0;

            while (offset < MaxListed)
            {
                // The request is changed in place for each page. This works because
                // ForCustomerAsync and ForSupplierAsync each create a new request per call.
                request.Offset = offset;

                var page = (await entries.GetInventoryEntryInfoPageAsync(request)).UnwrapValue().Entries;
                // The with expression copies the mapped record and sets Product, so customer and
                // supplier lists show which item moved.
                movements.AddRange(page.Select(it => Movement(it) with { Product = it.Product?.DisplayName }));

                if (page.Count < PageSize)
                {
                    break;
                }

                offset += PageSize;
            }

            return movements.OrderByDescending(it => it.StockDate).ToList();
        }, nameof(ForActorAsync));

    private StockMovement Movement(InventoryEntryInfo it)
    {
        // Falls back to the unit id, formatted with the invariant culture, when the catalog
        // returns no name, so the store column is never null.
        var store = catalog.StoreName(it.OrganizationalUnitId)
            ?? it.OrganizationalUnitId.ToString(CultureInfo.InvariantCulture);

        // IsStock is true only for StockEntry kinds, a blank description becomes null, and
        // DbAmount is passed in as Margin.
        return new StockMovement(it.Id, it.StockDate, store, Source(it.AppendixSourceType, it.AppendixSourceIdentifier),
            string.IsNullOrWhiteSpace(it.Description) ? null : it.Description,
            it.InventoryEntryKind == InventoryEntryKind.StockEntry, it.Count, it.CostPrice, it.CostAmount, it.SalesAmount,
            it.DbAmount);
    }

    /// <summary>Hvilken bilagstype og hvilken sag posten kommer fra.</summary>
    internal static string Source(string? type, string? identifier)
    {
        var source = string.IsNullOrWhiteSpace(type) ? ""
            : Sources.TryGetValue(type, out var text) ? Texts.L(text)
            : type;

        // Blank parts are dropped before joining. Source(null, "1042") gives "1042", two blank
        // inputs give "", and a type missing from Sources, such as "Transfer" with "7", gives
        // "Transfer 7".
        return string.Join(" ", new[] { source, identifier }.Where(it => !string.IsNullOrWhiteSpace(it)));
    }

    /// <summary>
    /// Keys are matched ignoring case, so "invoice" finds the Invoice entry. Each value is passed
    /// through Texts.L when it is looked up.
    /// </summary>
    private static readonly Dictionary<string, string> Sources = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Invoice"] = Texts.K("Faktura"),
        ["PurchaseDelivery"] = Texts.K("Modtagelse"),
        ["PurchaseInvoice"] = Texts.K("Købsfaktura"),
        ["SalesOrder"] = Texts.K("Salgsordre"),
        ["PosSale"] = Texts.K("Salg"),
        ["Anbrud"] = Texts.K("Anbrud"),
        ["PartSale"] = Texts.K("Delsalg"),
    };
}
