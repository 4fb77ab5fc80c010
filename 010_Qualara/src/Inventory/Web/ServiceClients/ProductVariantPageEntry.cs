/*
 * One variant row in a page, holding the id, a nullable variant, and optional overridable
 * properties, purchase quantity settings and sales prices.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantPageEntry
{
    public int Id { get; set; }

    public Optional<ProductVariantOverridablePropertiesModel> OverridableProperties { get; set; }

    public ProductVariant? ProductVariant { get; set; }

    /// <summary>
    /// An Optional of a nullable GetResult, so it may be present and still hold null.
    /// </summary>
    public Optional<GetResult<ProductVariantPurchaseQuantitySettings>?> PurchaseQuantitySettings { get; set; }

    public Optional<ProductSalesPricesModel> SalesPricesModel { get; set; }
}
