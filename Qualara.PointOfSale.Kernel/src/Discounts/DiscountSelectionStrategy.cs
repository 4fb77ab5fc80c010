namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>Automatic-discount selection strategy for the global limit.</summary>
public enum DiscountSelectionStrategy
{
    /// <summary>
    /// Chooses which eligible discounts are kept once the global limit is reached.
    /// </summary>
    BestForConsumer = 1,
    BestForShop = 2,
    Ordered = 3,
}
