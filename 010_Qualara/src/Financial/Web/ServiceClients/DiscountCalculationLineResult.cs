/*
 * Per-line output of a discount calculation; the constructor starts the three mutable lists empty,
 * while AppliedDiscounts must be set by every initializer.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscountCalculationLineResult
{
    public DiscountAmountKind AmountKind { get; set; }
    public required IReadOnlyList<DiscountInfo> AppliedDiscounts { get; set; }
    public List<DiscountInfo> AvailableDiscounts { get; set; }
    public decimal CalculatedAmount { get; set; }
    /// <summary>
    /// Starts as null despite the non-nullable type; the null-forgiving operator only silences the
    /// warning, so assign it before reading.
    /// </summary>
    public DiscountProductInfo DiscountProductInfo { get; set; } = null!;
    public List<int> ExcludedAutomaticDiscountIds { get; set; }
    public List<int> IncludedManualDiscountIds { get; set; }

    public DiscountCalculationLineResult()
    {
        AvailableDiscounts = [];
        ExcludedAutomaticDiscountIds = [];
        IncludedManualDiscountIds = [];
    }
}
