/*
 * Result codes for getting a product's sales price, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum GetProductSalesPriceResultCode
    {
        Success = 1,

        SalesPriceNotDefined = 2,
    }
}
