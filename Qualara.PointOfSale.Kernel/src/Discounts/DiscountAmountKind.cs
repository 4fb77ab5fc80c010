namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>Value type of a discount amount.</summary>
public enum DiscountAmountKind
{
    /// <summary>A percentage of the amount being discounted.</summary>
    Percent = 1,

    /// <summary>A fixed cash amount.</summary>
    Fixed = 2,
}
