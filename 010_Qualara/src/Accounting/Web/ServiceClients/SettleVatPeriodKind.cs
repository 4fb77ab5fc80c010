/*
 * Months take 1 to 12, half years and the full year take 100 to 102, and quarters take 103 to 106,
 * so the range of a value shows the period size.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum SettleVatPeriodKind
{
    January = 1,
    February,
    March,
    April,
    May,
    June,
    July,
    August,
    September,
    October,
    November,
    December,
    FirstHalfOfYear = 100,
    SecondHalfOfYear,
    FullYear,
    FistQuarter = 103,
    SecondQuarter,
    ThirdQuarter,
    FourthQuarter,
}
