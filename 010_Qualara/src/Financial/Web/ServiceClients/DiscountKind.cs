/*
 * Discount kinds, numbered 1 to 5 in the order they are declared.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DiscountKind
    {
        PercentOrFixedAmount = 1,
        ProductsForFixedPrice,
        XProductsForYProductsPrice,
        MultilinePercentOrPriceAmount,
        PercentOrFixedAmountBasedOnCostPrice
    }
}
