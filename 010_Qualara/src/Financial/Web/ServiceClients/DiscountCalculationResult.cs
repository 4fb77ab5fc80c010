/*
 * Result of a discount calculation, holding the list of per-line results.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscountCalculationResult
{
    public IReadOnlyList<DiscountCalculationLineResult> Lines { get; set; }
}
