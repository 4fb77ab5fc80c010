/*
 * Pairs a variant id with the current sales price result returned for it.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantCurrentSalesPriceItem
{
    public ProductVariantCurrentSalesPriceResult CurrentSalesPriceResult { get; set; }

    public int VariantId { get; set; }
}
