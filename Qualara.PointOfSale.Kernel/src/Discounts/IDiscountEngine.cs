namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>
/// Computes per-line automatic discounts for a basket.
/// </summary>
public interface IDiscountEngine
{
    /// <summary>
    /// Each result carries its own basket line, so the results can be matched back to the lines.
    /// </summary>
    IReadOnlyList<DiscountLineResult> Calculate(DiscountBasket basket, DiscountSettings settings);
}
