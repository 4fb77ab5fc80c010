/*
 * Read model for the cash register that combines product info, the current price without VAT, a
 * shadow flag and the product's attribute values.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CashRegisterProductProjection
{
    public CashRegisterProductProjection()
    {
        // Starts with an empty list, so callers can add to or enumerate the attribute values
        // without a null check.
        ProductAttributeValues = new List<ProductAttributeValue>();
    }

    public GetCurrentProductSalesPriceWithoutVatResult CurrentSalesPriceWithoutVat { get; set; }
    public bool IsShadow { get; set; }
    public IList<ProductAttributeValue> ProductAttributeValues { get; set; }
    public ProductInfo ProductInfo { get; set; }
}
