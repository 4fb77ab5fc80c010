using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Query result for ProductStockSummary
/// </summary>
public class GetProductStockSummaryResultItem
{
    /// <summary>
    /// AddedCount value
    /// </summary>
    public decimal AddedCount { get; set; }

    /// <summary>
    /// AvailableCount value
    /// </summary>
    public decimal AvailableCount { get; set; }

    /// <summary>
    /// Cost price value
    /// </summary>
    public decimal CostPrice { get; set; }

    /// <summary>
    /// Count value
    /// </summary>
    public decimal Count { get; set; }

    /// <summary>
    /// Current product sales price
    /// </summary>
    public GetCurrentProductSalesPriceResult CurrentProductSalesPrice { get; set; }

    /// <summary>
    /// Current product variant sales price
    /// </summary>
    public ProductVariantCurrentSalesPriceResult CurrentProductVariantSalesPrice { get; set; }

    /// <summary>
    /// OrganizationalUnitId value
    /// </summary>
    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// ProductId value
    /// </summary>
    public int ProductId { get; set; }

    /// <summary>
    /// Product instance object
    /// </summary>
    public ProductInstance ProductInstance { get; set; }

    /// <summary>
    /// Product instance identifier
    /// </summary>
    public int? ProductInstanceId { get; set; }

    /// <summary>
    /// Sales price of the product instance
    /// </summary>
    public decimal? ProductInstanceSalesPrice { get; set; }

    /// <summary>
    /// Product location object
    /// </summary>
    public ProductLocation ProductLocation { get; set; }

    /// <summary>
    /// ProductLocationId value
    /// </summary>
    public int ProductLocationId { get; set; }

    /// <summary>
    /// Product variant object
    /// </summary>
    public ProductVariant ProductVariant { get; set; }

    /// <summary>
    /// Product variant identifier
    /// </summary>
    public int? ProductVariantId { get; set; }

    /// <summary>
    /// Sales price of the product variant
    /// </summary>
    public decimal? ProductVariantSalesPrice { get; set; }

    /// <summary>
    /// ReservedCount value
    /// </summary>
    public decimal ReservedCount { get; set; }

    /// <summary>
    /// Sales price value
    /// </summary>
    public decimal SalesPrice { get; set; }

    /// <summary>
    /// Optional snapshot of the product's sold counts
    /// </summary>
    public Optional<InventorySoldCountsSnapshot> SoldCountsSnapshot { get; set; }

    /// <summary>
    /// SubtractedCount value
    /// </summary>
    public decimal SubtractedCount { get; set; }
}
