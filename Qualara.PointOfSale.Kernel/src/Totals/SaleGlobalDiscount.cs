namespace Qualara.PointOfSale.Kernel.Totals;

/// <summary>
/// Global discount of a sale (input of the closing totals algorithm).
/// </summary>
public sealed record SaleGlobalDiscount
{
    /// <summary>
    /// Fixed value of the discount.
    /// </summary>
    public decimal? FixedValue { get; init; }

    /// <summary>
    /// Percentage of the discount.
    /// </summary>
    public int? Percent { get; init; }
}
