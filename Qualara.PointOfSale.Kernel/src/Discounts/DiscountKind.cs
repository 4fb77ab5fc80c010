namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>Discount variant.</summary>
public enum DiscountKind
{
    /// <summary>Percent or fixed amount (the default).</summary>
    PercentOrFixedAmount = 1,

    /// <summary>X products at a fixed promotional price.</summary>
    ProductsForFixedPrice = 2,

    /// <summary>X products for Y products at the same price.</summary>
    XProductsForYProductsPrice = 3,

    /// <summary>Multi-line percent, or combination of price and percent.</summary>
    MultilinePercentOrPriceAmount = 4,

    /// <summary>Percent or fixed amount based on the cost price.</summary>
    PercentOrFixedAmountBasedOnCostPrice = 5,
}
