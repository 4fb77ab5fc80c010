/*
 * Recurrence periods from Monthly 1 to Yearly 5 in declaration order.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RecurringAppendixPeriodKind
{
    Monthly = 1,
    EverySecondMonth,
    Quarterly,
    HalfYearly,
    Yearly,
}
