using Qualara.Core.Contract.Api.Color;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Variant as seen from one organizational unit, with costs, prices and order settings.
/// </summary>
public class ProductVariantInfo
{
    /// <summary>
    /// Kept apart from cost and default cost, so the three may differ.
    /// </summary>
    public decimal? ActualCostPrice { get; set; }

    public IList<ProductBarCode> Barcodes { get; set; } = new List<ProductBarCode>();

    public int CategoryId { get; set; }

    public Color? Color { get; set; }

    public decimal? CostPrice { get; set; }

    public decimal? DefaultCostPrice { get; set; }

    public int? DeliveryPacketSize { get; set; }

    public string? DisplayName { get; set; }

    public string? GlobalTradeItemNumber { get; set; }

    public int Id { get; set; }

    public string? Identifier { get; set; }

    /// <summary>
    /// Gets a value indicating whether <see cref="DefaultCostPrice"/> is applicable for given OU.
    /// </summary>
    public bool IsDefaultCostPriceApplicable { get; set; }

    public bool IsEnabled { get; set; }

    /// <summary>
    /// Gets a value indicating whether the product is instance-required.
    /// </summary>
    public bool IsInstanceRequired { get; set; }

    public int Order { get; set; }

    public int OrganizationalUnitId { get; set; }

    public MediaItemReference? PrimaryImage { get; set; }

    public int ProductId { get; set; }

    /// <summary>
    /// Product-level price info, kept beside the variant's own price info.
    /// </summary>
    public InventoryItemSalesPriceInfo? ProductSalesPriceInfo { get; set; }

    public decimal SalesPrice { get; set; }

    public InventoryItemSalesPriceInfo? SalesPriceInfo { get; set; }

    public int? SalesPriceTypeId { get; set; }

    public int? TemplateId { get; set; }

    public bool UseSupplements { get; set; }

    /// <summary>
    /// Gets a value indicating whether the product requires check of its delivery packet size while being ordered.
    /// </summary>
    public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
}
