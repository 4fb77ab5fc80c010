/*
 * Wraps a basket line for the engine, exposing its quantity and amount, and decides per line which
 * discounts apply. GetAvailableDiscounts filters by product and exclusions, customer, tags,
 * workflow type, supplier, category and interval pricing. It then adds always-applicable discounts
 * and can optionally enforce the quantity condition. WhereApplicable keeps manual discounts only
 * when the line opts in, and automatic ones unless the line excludes them.
 */
using Qualara.PointOfSale.Kernel.Common;

namespace Qualara.PointOfSale.Kernel.Discounts;

internal sealed class EngineLine(DiscountBasketLine source)
{
    public DiscountBasketLine Source { get; } = source;

    public decimal Quantity => Source.Quantity;

    public decimal Amount => Source.Amount;

    /// <summary>
    /// The cast truncates quantity, so a quantity of 2.5 divides the amount by 2.
    /// </summary>
    public decimal AmountPerItem() => Amount / (int)Quantity;

    /// <summary>
    /// Unlike DiscountCandidates, these filters test this line alone and also honour excluded
    /// products and categories. A line with no workflow type fails any discount that lists workflow
    /// types. Union adds IsAlwaysApplicable discounts regardless of these filters and drops
    /// duplicates.
    /// </summary>
    public IReadOnlyList<DiscountDefinition> GetAvailableDiscounts(IReadOnlyList<DiscountDefinition> discounts, DiscountCustomer? customer, bool applyQuantityCheck)
    {
        var facts = Source.Facts;
        // The manufacturer counts as one more supplier when matching SupplierActorIds.
        var supplierIds = facts.ManufacturerActorId is { } managerId ? facts.SupplierActorIds.Append(managerId).ToList() : facts.SupplierActorIds;

        // NOTE: See DiscountCandidates
        var result = discounts.Where(it => it.Products.Count == 0 || it.Products.Any(IsThisProduct))
                              .Where(it => it.ExcludedProducts.Count == 0 || !it.ExcludedProducts.Any(IsThisProduct))
                              .Where(it => it.MatchesCustomer(customer))
                              .Where(it => it.SearchTagIds.Count == 0 || it.SearchTagIds.Any(tag => facts.SearchTagIds.Contains(tag)))
                              .Where(it => it.CommunicationWorkflowTypeIds.Count == 0 || it.CommunicationWorkflowTypeIds.Any(type => type == facts.CommunicationWorkflowTypeId))
                              .Where(it => it.SupplierActorIds.Count == 0 || it.SupplierActorIds.Any(supplierIds.Contains))
                              .Where(it => it.ProductCategoryIds.Count == 0 || it.ProductCategoryIds.Contains(facts.ProductCategoryId))
                              .Where(it => it.ExcludedProductCategoryIds.Count == 0 || !it.ExcludedProductCategoryIds.Contains(facts.ProductCategoryId))
                              .Where(it => !Source.IsIntervalPrice || it.IsApplicableForIntervalPrice)
                              .Union(discounts.Where(it => it.IsAlwaysApplicable));

        if (applyQuantityCheck)
        {
            // This runs after the Union, so always-applicable discounts must also satisfy the
            // quantity condition.
            result = result.Where(it => it.SatisfiesQuantity(Quantity));
        }

        return result.ToList();
    }

    /// <summary>
    /// A manual discount needs explicit inclusion on the line, while an automatic one is kept
    /// unless the line excludes it.
    /// </summary>
    public IReadOnlyList<DiscountDefinition> WhereApplicable(IEnumerable<DiscountDefinition> discounts) =>
        discounts.Where(it => it.IsManual && Source.IncludedManualDiscountIds.Contains(it.Id) ||
                              !it.IsManual && !Source.ExcludedAutomaticDiscountIds.Contains(it.Id)).ToList();

    /// <summary>
    /// The quantity check is off here, so a discount whose quantity condition the line does not
    /// meet can still count as applicable.
    /// </summary>
    public bool IsDiscountApplicable(DiscountDefinition discount, IReadOnlyList<DiscountDefinition> discounts, DiscountCustomer customer) =>
        WhereApplicable(GetAvailableDiscounts(discounts, customer, false)).Contains(discount);

    #region private

    /// <summary>
    /// A product reference without a variant matches every variant of that product.
    /// </summary>
    private bool IsThisProduct(DiscountProductRef product) => product.ProductId == Source.ProductId && (product.VariantId is null || product.VariantId == Source.VariantId);

    #endregion
}
