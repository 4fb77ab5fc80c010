namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>
/// Calculation kind of a discount.
/// </summary>
public enum DiscountCalculationKind
{
    /// <summary>Each line is evaluated individually (the default).</summary>
    Exclusive = 1,

    /// <summary>Lines are evaluated together; the threshold applies to the summed amount.</summary>
    Aggregation = 2,
}
