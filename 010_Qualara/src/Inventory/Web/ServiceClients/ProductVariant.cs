/*
 * A product variant with its own attribute values, barcodes, images, per-unit purchase quantity
 * settings and supplement set references. It also holds root cost prices, an enabled flag, an
 * optional sales price and a flag for overriding the product's sales price. The debugger shows
 * only Id.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductVariant Id={Id}")]
public class ProductVariant
{
    /// <summary>
    /// Each List property starts empty, so a new variant can be filled without a null check.
    /// </summary>
    public List<ProductVariantAttributeValue> AttributeValues { get; set; } = new();

    public List<ProductBarCode> BarCodes { get; set; } = new();

    public decimal? CostPriceRootValue { get; set; }

    public decimal? DefaultCostPriceRootValue { get; set; }

    public string? DisplayName { get; set; }

    public string? GlobalTradeItemNumber { get; set; }

    public int Id { get; set; }

    public string? Identifier { get; set; }

    public bool IsEnabledRootValue { get; set; }

    public int Order { get; set; }

    public decimal? SalesPrice { get; set; }

    public bool OverrideProductSalesPrice { get; set; }

    public Product Product { get; set; }

    public int ProductId { get; set; }

    public List<ProductImage> ProductImages { get; set; } = new();

    /// <summary>
    /// Represents optional organizational-unit specific settings configuring amount and delivery packet size.
    /// </summary>
    /// <remarks>
    /// Related entities can be found on <see cref="ProductVariantPurchaseQuantitySettings"/>.
    /// </remarks>
    public List<ProductVariantPurchaseQuantitySettings> PurchaseQuantitySettings { get; set; } = new();

    /// <summary>
    /// Declared as IList, unlike the other collections, and still initialized to an empty List.
    /// </summary>
    public IList<ProductVariantSupplementSetReference> SupplementSets { get; set; } = new List<ProductVariantSupplementSetReference>();

    public int? UnitTypeId { get; set; }

    public DateTimeOffset UpdatedAt { get; set; }

    public ProductUseSupplementsMode UseSupplementsMode { get; set; }
}
