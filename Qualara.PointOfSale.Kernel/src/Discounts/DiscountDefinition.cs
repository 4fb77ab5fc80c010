/*
 * Describes one discount as an immutable record whose required members must all be set in the
 * object initializer, while the nullable and bool members fall back to null or false when left
 * out.
 */
namespace Qualara.PointOfSale.Kernel.Discounts;

public sealed record DiscountDefinition
{
    public required int Id { get; init; }
    public required string SystemName { get; init; }
    public required string DisplayName { get; init; }
    public required int Order { get; init; }
    public required DiscountKind Kind { get; init; }
    public required DiscountCalculationKind CalculationKind { get; init; }
    public required DiscountAmount Amount { get; init; }
    public int? QuantityCondition { get; init; }
    public int? PaymentQuantity { get; init; }
    /// <summary>
    /// Each date bound is optional, and either can be null independently of the other.
    /// </summary>
    public DateTimeOffset? FromDate { get; init; }
    public DateTimeOffset? ToDate { get; init; }
    public bool IsManual { get; init; }
    public bool IsAlwaysApplicable { get; init; }
    public bool IsApplicableForIntervalPrice { get; init; }
    /// <summary>
    /// Record equality compares these lists by reference, so two definitions holding equal contents
    /// in separate list instances are not equal.
    /// </summary>
    public required IReadOnlyList<DiscountProductRef> Products { get; init; }
    public required IReadOnlyList<DiscountProductRef> ExcludedProducts { get; init; }
    public required IReadOnlyList<int> ProductCategoryIds { get; init; }
    public required IReadOnlyList<int> ExcludedProductCategoryIds { get; init; }
    public required IReadOnlyList<int> SearchTagIds { get; init; }
    public required IReadOnlyList<int> CommunicationWorkflowTypeIds { get; init; }
    public required IReadOnlyList<int> SupplierActorIds { get; init; }
    public required IReadOnlyList<int> CustomerActorIds { get; init; }
    public required IReadOnlyList<string> DebtorCategorySystemNames { get; init; }
    public int? ActorGroupId { get; init; }
}
