/*
 * Turns a product price row into SalesPriceInfo, returning a failed, zero-priced info when type
 * ids, amounts or the sales-price flag are missing.
 */
namespace Qualara.PointOfSale.Kernel.Pricing;

public static class SalesPriceInfoFactory
{
    public static SalesPriceInfo FromProductPriceValue(ProductPriceValue? row)
    {
        if (row is not
            {
                SalesPriceTypeId: not null,
                OrdinalSalesPriceTypeId: not null,
                SalesPriceAmount: { } salesPrice,
                OrdinalSalesPriceAmount: { } ordinalSalesPrice
            } || !row.HasSalesPrice)
        {
            return Failed();
        }

        // An interval price with non-positive quantity falls back to the ordinal amount.
        var amount = row.IsSalesPriceKindInterval && row.SalesPriceQuantity <= 0
            ? ordinalSalesPrice
            : salesPrice;

        // With ApplyAsDiscount the ordinal price is charged and the other amount becomes a
        // recommended price unless it is higher. For example, ordinal 100 and amount 90 give sales
        // 100 and recommended 90, while amount 110 gives sales 110 and no recommendation. Without
        // the flag, other is null and amount is used.
        var (applied, other) = row.ApplyAsDiscount
            ? (ordinalSalesPrice, (decimal?)amount)
            : (amount, (decimal?)null);
        var useOther = other > applied;

        return new SalesPriceInfo
        {
            IsSuccess = true,
            SalesPrice = useOther ? other!.Value : applied,
            OrdinalSalesPrice = ordinalSalesPrice,
            IsIntervalPriceSelected = row.IsSalesPriceKindInterval,
            SalesPriceQuantity = row.SalesPriceQuantity,
            RecommendedSalesPriceWithDiscounts = !useOther ? other : null,
            SuggestedNetPriceBehaviorKind = row.SuggestedNetPriceBehaviorKind
        };
    }

    /// <summary>
    /// IsSuccess false makes PriceResolver's suggested-net lookup skip this info.
    /// </summary>
    private static SalesPriceInfo Failed() => new()
    {
        IsSuccess = false,
        SalesPrice = 0m,
        OrdinalSalesPrice = 0m,
        IsIntervalPriceSelected = false,
    };
}
