/*
 * Input line for a discount calculation: the product, amount and quantity, plus the ids of
 * automatic discounts to exclude and manual discounts to include.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscountCalculationLine
{
    public decimal Amount { get; set; }
    public required DiscountProductInfo DiscountProductInfo { get; set; }
    public required IReadOnlyList<int> ExcludedAutomaticDiscountIds { get; set; }
    public required IReadOnlyList<int> IncludedManualDiscountIds { get; set; }
    public bool IsIntervalPrice { get; set; }
    public decimal Quantity { get; set; }
    public Optional<bool> SkipIndividualLineCalculation { get; set; }
}
