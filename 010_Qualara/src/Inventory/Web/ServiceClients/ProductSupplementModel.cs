/*
 * Presents a supplement for display, replacing the entity references of ProductSupplement with
 * ProductInfo and an optional ProductVariantInfo while keeping its quantity, price and order
 * fields.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSupplementModel
{
    public decimal? CustomSalesPrice { get; set; }

    public int? DefaultQuantity { get; set; }

    public int MaxQuantity { get; set; }

    public int MinQuantity { get; set; }

    public int Order { get; set; }

    public ProductInfo ProductInfo { get; set; }

    public int ProductSupplementId { get; set; }

    public ProductVariantInfo? VariantInfo { get; set; }
}
