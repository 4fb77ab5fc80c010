/*
 * Settlement frequencies with explicit, gapped values. No member has 3, 4 or 11 to 15.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum VatSettlementCalendarFrequencyKind
{
    None = 0,
    Immediately = 1,
    Daily = 2,
    Weekly = 5,
    EveryFourteenDay = 6,
    Monthly = 7,
    Quarterly = 8,
    EverySixMonths = 9,
    Yearly = 10,
    Variable = 16,
    Occasionally = 17,
}
