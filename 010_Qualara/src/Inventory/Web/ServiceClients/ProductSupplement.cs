/*
 * Links a product into a supplement set with minimum, maximum and default quantities, an optional
 * custom sales price, a position and an optional variant.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductSupplement Id={Id}")]
public class ProductSupplement
{
    public decimal? CustomSalesPrice { get; set; }

    public int? DefaultQuantity { get; set; }

    /// <summary>
    /// GlobalId is a Guid kept alongside the integer Id.
    /// </summary>
    public Guid GlobalId { get; set; }

    public int Id { get; set; }

    public int MaxQuantity { get; set; }

    public int MinQuantity { get; set; }

    public int Order { get; set; }

    public Product Product { get; set; }

    public int ProductId { get; set; }

    public ProductSupplementSet SupplementSet { get; set; }

    public int SupplementSetId { get; set; }

    /// <summary>
    /// Variant and VariantId are both nullable, unlike Product and ProductId.
    /// </summary>
    public ProductVariant? Variant { get; set; }

    public int? VariantId { get; set; }
}
