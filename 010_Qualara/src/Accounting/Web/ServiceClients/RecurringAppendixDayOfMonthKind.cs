/*
 * Day-of-month choices: FixedDay 1, FirstDay 2, LastDay 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RecurringAppendixDayOfMonthKind
{
    FixedDay = 1,
    FirstDay,
    LastDay,
}
