/*
 * Fetches inventory claims page by page through the register's online session and turns each into
 * a display row. ListAsync asks for pages of 100, newest first, with optional reason-text,
 * customer and product filters, and stops at a short page or at 300 rows. Row looks up the store
 * name in the snapshot catalog, falling back to the unit id, localizes the source type, and sets
 * the invoice or sales-order id from the source reference.
 */
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using System.Globalization;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Lists inventory claims through the register's online session.</summary>
public sealed class InventoryClaims
{
    private readonly PointOfSale.OfflinePos.Store.SnapshotCatalog _catalog;
    private readonly RegisterAccess _access;

    public InventoryClaims(RegisterAccess access, PointOfSale.OfflinePos.Store.SnapshotCatalog catalog)
    {
        _access = access;
        _catalog = catalog;
    }

    /// <summary>
    /// Lookup is case-insensitive. A source type missing here reaches Texts.L as its raw name, and
    /// a missing source reference reaches it as "".
    /// </summary>
    private static readonly Dictionary<string, string> Sources =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["PosSale"] = "Kassesalg",
            ["ConvertedPosSale"] = "Kassesalg",
            ["Invoice"] = "Faktura",
            ["SalesOrder"] = "Salgsordre",
        };

    /// <summary>Upper bound on the rows fetched; pages of 100 are requested until it is reached.</summary>
    public const int MaxListed = 300;
    private const int PageSize = 100;

    /// <summary>Claims, newest first, optionally narrowed to a reason-text search, a customer
    /// and/or a product.</summary>
    public async Task<IReadOnlyList<InventoryClaimRow>> ListAsync(
        string? search, int? customerId = null, int? productId = null)
    {
        var rows = new List<InventoryClaimRow>();
        var offset = 0;
        // With offset 0, 100 and 200 the loop makes at most three requests, so at most 300 rows
        // are returned.
        while (offset < MaxListed)
        {
            // A whitespace-only search counts as no search, so no reason filter is sent; other
            // searches are trimmed.
            var page = await _access.Session.CallAsync(async clients =>
                (await clients.Resolve<IInventoryClaimApiServiceAsyncClient>().GetInventoryClaimPageAsync(
                    new GetInventoryClaimPageRequest
                    {
                        Offset = offset,
                        Count = PageSize,
                        ReasonText = string.IsNullOrWhiteSpace(search) ? null : search.Trim().ToOptional(),
                        CustomerIds = customerId.HasValue ? new List<int> { customerId.Value }.ToOptional<IList<int>>() : null,
                        ProductIds = productId.HasValue ? new List<int> { productId.Value }.ToOptional<IList<int>>() : null,
                        SortInfo = new List<InventoryClaimSortInfo>
                        {
                            new() { Property = InventoryClaimSortProperty.CreatedAt, SortDirection = SortDirection.Descending },
                        },
                    })).UnwrapValue().Entries, nameof(ListAsync));

            rows.AddRange(page.Select(Row));
            // A page shorter than PageSize ends the listing. With exactly 200 claims, a third
            // request returns 0 rows, adds nothing, and then stops the loop.
            if (page.Count < PageSize) break;
            offset += PageSize;
        }
        return rows;
    }

    private InventoryClaimRow Row(InventoryClaim it) => new(
        Id: it.Id,
        CreatedAt: it.CreatedInfo.ModifiedAt,
        Store: _catalog.StoreName(it.OrganizationalUnitId) ?? it.OrganizationalUnitId.ToString(CultureInfo.InvariantCulture),
        ProductIdentifier: it.Product?.Identifier,
        ProductName: it.Product?.DisplayName,
        Variant: it.ProductVariant?.DisplayName,
        SerialNumber: it.ProductInstance?.SerialNumber,
        Reason: it.ReasonText,
        Quantity: it.Quantity,
        SalesPrice: it.SalesPrice,
        CostPrice: it.CostPrice,
        Source: Texts.L(Sources.GetValueOrDefault(it.SourceReference?.SourceType ?? "", it.SourceReference?.SourceType ?? "")),
        SourceIdentifier: it.SourceReference?.SourceIdentifier,
        Customer: it.OwnerReference?.DisplayName)
    {
        // Only the exact, case-sensitive types "Invoice" and "SalesOrder" fill these ids. Other
        // types, PosSale among them, leave both null.
        InvoiceId = it.SourceReference?.SourceType == "Invoice" ? it.SourceReference.SourceId : null,
        SalesOrderId = it.SourceReference?.SourceType == "SalesOrder" ? it.SourceReference.SourceId : null,
    };
}

/// <summary>One inventory claim as listed.</summary>
public sealed record InventoryClaimRow(
    int Id,
    DateTimeOffset CreatedAt,
    string Store,
    string? ProductIdentifier,
    string? ProductName,
    string? Variant,
    string? SerialNumber,
    string? Reason,
    decimal Quantity,
    decimal SalesPrice,
    decimal? CostPrice,
    string Source,
    string? SourceIdentifier,
    string? Customer)
{
    /// <summary>The originating document, when it is an invoice or a sales order.</summary>
    public int? InvoiceId { get; init; }
    /// <summary>
    /// Set only when the source type is "SalesOrder". Since one type can't match both checks, at
    /// most one of the two ids is non-null.
    /// </summary>
    public int? SalesOrderId { get; init; }
}
