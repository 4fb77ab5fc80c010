/*
 * Groups the discount definitions with a selection strategy, which is BestForConsumer unless set,
 * and required amount limits.
 */
namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountSettings
{
    public required IReadOnlyList<DiscountDefinition> Discounts { get; init; }
    public DiscountSelectionStrategy SelectionStrategy { get; init; } = DiscountSelectionStrategy.BestForConsumer;
    public required IReadOnlyList<DiscountAmount> Limits { get; init; }
}
