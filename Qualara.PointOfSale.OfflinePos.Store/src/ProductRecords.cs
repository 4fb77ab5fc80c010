/*
 * Records plus one mutable class carry product and sales-order data for the offline point-of-sale
 * store: product instance options, shortcut keys tying a product to a tab, dashboard tabs with
 * their products and layout, extra table values, and a sales order with its lines and problem
 * messages. Tab layout and product ownership derive from enum kinds in the web service clients
 * namespace.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text.Json;
namespace Qualara.PointOfSale.OfflinePos.Store
{
    public sealed record ProductInstanceOption(
        int Id,
        int ProductId,
        int? VariantId,
        string? SerialNumber,
        string? Identifier,
        string? RegistrationNumber,
        string DisplayName,
        bool IsUsed,
        decimal? SalesPrice)
    {
        /// <summary>
        /// Falls back in order serial number, identifier, registration number, then "#" plus Id;
        /// with Id 42 and all three null the label is "#42". Only null is skipped, so an empty
        /// string still wins.
        /// </summary>
        public string Label => SerialNumber ?? Identifier ?? RegistrationNumber ?? $"#{Id}";
    }
    public sealed record ProductShortcut(int TabId, int ProductId, string Key);
    public sealed record ProductTab(
        int Id,
        string SystemName,
        string DisplayName,
        Web.ServiceClients.ProductDashboardSourceKind SourceType,
        int Order,
        bool IsSearchSupported,
        IReadOnlyList<ProductHit> Products,
        Web.ServiceClients.ProductLayoutKind LayoutType = Web.ServiceClients.ProductLayoutKind.Tiles)
    {
        /// <summary>
        /// Grid and InlineGrid count as tables; the default Tiles layout does not.
        /// </summary>
        public bool IsTable =>
            LayoutType is Web.ServiceClients.ProductLayoutKind.Grid or Web.ServiceClients.ProductLayoutKind.InlineGrid;

        /// <summary>
        /// Only these two source kinds carry their own product list; other tab sources are
        /// expected to get products elsewhere.
        /// </summary>
        public bool HasOwnProducts =>
            SourceType is Web.ServiceClients.ProductDashboardSourceKind.Custom
                or Web.ServiceClients.ProductDashboardSourceKind.ProductCategory;
    }
    public sealed class ProductTableExtras
    {
        /// <summary>
        /// Get-only and created empty, so callers fill it in place but never replace it.
        /// </summary>
        public Dictionary<int, AttributeValue> Attributes { get; } = [];
        public string? Category { get; set; }
        public decimal? MinQuantity { get; set; }
        public decimal? MaxQuantity { get; set; }
        public string? Location { get; set; }
    }
    public sealed record SalesOrderDetails(
        SalesOrderSummary Order,
        IReadOnlyList<SalesOrderLine> Lines,
        IReadOnlyList<string> Problems);
}
