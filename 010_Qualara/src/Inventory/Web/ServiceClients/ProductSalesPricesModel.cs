/*
 * Groups sales price data: a model with ordinal and interval price lists and the unit ids
 * involved, and a result that pairs each product id with its list of price lookups.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSalesPricesModel
{
    /// <summary>
    /// Both price lists start empty rather than null, so callers can add to them or enumerate them
    /// without a null check.
    /// </summary>
    public List<IntervalProductSalesPriceModel> IntervalSalesPriceModels { get; set; } = new();

    public List<ProductSalesPriceModel> OrdinalSalesPriceModels { get; set; } = new();

    public int OriginalOrganizationalUnitId { get; set; }

    public SalesPriceOverrideInfo OverrideInfo { get; set; }

    public SalesPricePreferencesModel PreferencesModel { get; set; }

    public int PriceOuId { get; set; }

    public int StockOrganizationalUnitId { get; set; }
}

public class ProductSalesPricesResult
{
    public IList<ProductSalesPricesResultItem> Items { get; set; } = new List<ProductSalesPricesResultItem>();
}

public class ProductSalesPricesResultItem
{
    public int ProductId { get; set; }

    /// <summary>
    /// The property is declared nullable but starts as an empty list, so it is null only if
    /// something assigns null.
    /// </summary>
    public IList<GetProductSalesPriceResult>? SalesPrices { get; set; } = new List<GetProductSalesPriceResult>();
}
