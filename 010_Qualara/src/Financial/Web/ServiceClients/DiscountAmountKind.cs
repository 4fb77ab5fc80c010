/*
 * Discount amount outcomes. Unknown is explicitly 0, so a default-initialised value reads as
 * Unknown.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DiscountAmountKind
    {
        Unknown = 0,
        CalculatedCorrectly,
        NegativeAmount,
        LimitExceeded,
        NoDiscountsFound,
        Skipped,
        AmountWithDiscountBiggerThanAmount
    }
}
