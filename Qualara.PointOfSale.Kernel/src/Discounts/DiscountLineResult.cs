namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>
/// Per-line outcome of <see cref="IDiscountEngine.Calculate"/>.
/// </summary>
/// <remarks>
/// <c>AppliedDiscountIds</c> and <c>AvailableDiscountIds</c> are distinct fields to keep the
/// engine's contract explicit.
/// </remarks>
public sealed record DiscountLineResult
{
    /// <summary>
    /// This is the basket line the outcome belongs to. Callers use it to pair each result with its
    /// input line.
    /// </summary>
    public required DiscountBasketLine Line { get; init; }

    /// <summary>
    /// Total discount amount.
    /// </summary>
    public required decimal CalculatedAmount { get; init; }

    /// <summary>
    /// Read this together with CalculatedAmount. Any kind other than CalculatedCorrectly explains
    /// why the line's discount was not computed normally.
    /// </summary>
    public required DiscountLineResultKind Kind { get; init; }

    /// <summary>Discounts this line actually received (possibly empty).</summary>
    public required IReadOnlyList<int> AppliedDiscountIds { get; init; }

    /// <summary>
    /// Eligible but unapplied discounts, e.g. when the global limit is reached or the line was
    /// skipped.
    /// </summary>
    public required IReadOnlyList<int> AvailableDiscountIds { get; init; }
}
