/*
 * Names the possible outcomes of discounting one basket line.
 */
namespace Qualara.PointOfSale.Kernel.Discounts;

/// <summary>Per-line discount outcome.</summary>
public enum DiscountLineResultKind
{
    /// <summary>
    /// Zero, so an unassigned value reads as Unknown.
    /// </summary>
    Unknown = 0,
    CalculatedCorrectly = 1,
    NegativeAmount = 2,
    LimitExceeded = 3,
    NoDiscountsFound = 4,
    Skipped = 5,
    AmountWithDiscountBiggerThanAmount = 6,
}
