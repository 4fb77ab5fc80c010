/*
 * Skip outcomes: Skipped 1, NoNextOccurrence 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum SkipRecurringAppendixOccurrenceResultCode
{
    Skipped = 1,
    NoNextOccurrence,
}
