/*
 * Occurrence states with explicit values: Generated 1 through Queued 5.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RecurringAppendixOccurrenceState
{
    Generated = 1,
    Skipped = 2,
    Failed = 3,
    Reverted = 4,
    Queued = 5,
}
