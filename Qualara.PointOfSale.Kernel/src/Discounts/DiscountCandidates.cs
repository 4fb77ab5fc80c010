/*
 * Narrows the configured discounts to the ones worth trying for a basket. It first collects the
 * product ids, category ids, search tags and nonzero workflow type ids found across all lines. A
 * discount is kept if it is always applicable or overlaps the basket on every dimension it
 * restricts and matches the customer. It must also carry at least one condition and have the
 * calculation date inside its window. The result is sorted by Order, then Id.
 */
namespace Qualara.PointOfSale.Kernel.Discounts;

internal static class DiscountCandidates
{
    public static IReadOnlyList<DiscountDefinition> Select(DiscountBasket basket, IReadOnlyList<DiscountDefinition> discounts)
    {
        var productIds = basket.Lines.Select(it => it.ProductId).ToHashSet();
        var categoryIds = basket.Lines.Select(it => it.Facts.ProductCategoryId).ToHashSet();
        var searchTagIds = basket.Lines.SelectMany(it => it.Facts.SearchTagIds).ToHashSet();
        // Null and zero workflow ids are both dropped, so a basket with no workflow facts leaves
        // this set empty and the workflow test below passes for every discount.
        var workflowTypeIds = basket.Lines.Select(it => it.Facts.CommunicationWorkflowTypeId ?? 0).Where(it => it != 0).ToHashSet();

        // A criterion passes when the discount lists nothing for it; otherwise any one line in the
        // basket must overlap. Example: categories {5, 7} pass if some line has category 7, even
        // if other lines differ.
        bool matchesAssortment(DiscountDefinition discount) =>
            (discount.Products.Count == 0 || discount.Products.Any(it => productIds.Contains(it.ProductId))) &&
            (discount.ProductCategoryIds.Count == 0 || discount.ProductCategoryIds.Any(categoryIds.Contains)) &&
            (discount.SearchTagIds.Count == 0 || discount.SearchTagIds.Any(searchTagIds.Contains)) &&
            (workflowTypeIds.Count == 0 || discount.CommunicationWorkflowTypeIds.Count == 0 || discount.CommunicationWorkflowTypeIds.Any(workflowTypeIds.Contains)) &&
            discount.MatchesCustomer(basket.Customer);

        // A discount with no restrictions and no IsAlwaysApplicable flag passes matchesAssortment
        // trivially, and HasAnyCondition is what removes it.
        return discounts
            .Where(it => it.IsAlwaysApplicable || matchesAssortment(it))
            .Where(HasAnyCondition)
            .Where(it => it.FromDate is null || basket.CalculationDate >= it.FromDate.Value)
            .Where(it => it.ToDate is null || basket.CalculationDate <= it.ToDate.Value)
            .OrderBy(it => it.Order)
            .ThenBy(it => it.Id)
            .ToList();
    }

    /// <summary>
    /// A discount with no customer, group or debtor-category restriction matches anyone, including
    /// a null customer. Otherwise a null customer never matches.
    /// </summary>
    public static bool MatchesCustomer(this DiscountDefinition discount, DiscountCustomer? customer)
    {
        if (discount.CustomerActorIds.Count == 0 && discount.ActorGroupId is null && discount.DebtorCategorySystemNames.Count == 0)
        {
            return true;
        }

        if (customer is null)
        {
            return false;
        }

        // The three tests are alternatives: a listed actor id, membership in the discount's group,
        // or a listed non-blank debtor category name is enough.
        return customer.ActorId is { } actorId && discount.CustomerActorIds.Contains(actorId) ||
               discount.ActorGroupId is { } actorGroupId && customer.ActorGroupIds.Contains(actorGroupId) ||
               !string.IsNullOrWhiteSpace(customer.DebtorCategorySystemName) && discount.DebtorCategorySystemNames.Contains(customer.DebtorCategorySystemName);
    }

    private static bool HasAnyCondition(DiscountDefinition discount) =>
        discount.IsAlwaysApplicable || discount.Products.Count > 0 || discount.CustomerActorIds.Count > 0 || discount.DebtorCategorySystemNames.Count > 0 || discount.SupplierActorIds.Count > 0 ||
        discount.ActorGroupId is not null || discount.ProductCategoryIds.Count > 0 || discount.SearchTagIds.Count > 0 || discount.CommunicationWorkflowTypeIds.Count > 0;
}
