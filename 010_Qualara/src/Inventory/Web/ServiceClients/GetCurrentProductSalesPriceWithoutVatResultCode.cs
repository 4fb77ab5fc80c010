/*
 * Result codes for the current sales price without VAT. Values 1 to 4 repeat the names and numbers
 * of GetCurrentProductSalesPriceResultCode, and 5 and 6 add an account and a result lookup
 * failure.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public enum GetCurrentProductSalesPriceWithoutVatResultCode
    {
        Success = 1,

        SalesPriceNotConfigured = 2,

        SalesPriceNotDefined = 3,

        OrdinalSalesPriceNotDefined = 4,

        FinancialAccountNotExists = 5,

        GetCurrentProductSalesPriceResultNotExists = 6,
    }
}
