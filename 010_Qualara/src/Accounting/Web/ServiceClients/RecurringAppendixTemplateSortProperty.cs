/*
 * Sort keys for templates numbered 1 (DisplayName) to 12 (HasFailedOccurrences) in declaration
 * order.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RecurringAppendixTemplateSortProperty
{
    DisplayName = 1,
    Draft,
    PeriodKind,
    NextOccurrenceDate,
    LastOccurrenceDate,
    StartDate,
    ExpiryDate,
    IsPaused,
    CreatedAt,
    UpdatedAt,
    IsRunAutomatically,
    HasFailedOccurrences,
}
