/*
 * Run outcomes start at 2: Queued is 2, and FinancialDateNotInPeriod is 7.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RunRecurringAppendixResultCode
{
    Queued = 2,
    NoNextOccurrence,
    NotNextOccurrence,
    AlreadyGenerated,
    FinancialDateInClosedPeriod,
    FinancialDateNotInPeriod,
}
