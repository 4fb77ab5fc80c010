/*
 * Result codes for looking up a product's current sales price, numbered from one.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum GetCurrentProductSalesPriceResultCode
    {
        Success = 1,

        SalesPriceNotConfigured = 2,

        SalesPriceNotDefined = 3,

        OrdinalSalesPriceNotDefined = 4,
    }
}
