/*
 * Names the two ways a suggested net price can be used.
 */
namespace Qualara.PointOfSale.Kernel.Pricing;

/// <summary>Suggested net price behavior.</summary>
public enum SuggestedNetPriceBehaviorKind
{
    UsedAsAutomaticDiscountsBase = 1,
    AppliedIfLowerThanNetPriceAfterAutomaticDiscounts = 2,
}
