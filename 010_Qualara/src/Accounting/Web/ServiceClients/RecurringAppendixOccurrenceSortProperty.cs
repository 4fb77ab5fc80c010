/*
 * Sort keys for occurrences numbered 1 (Template) to 5 (UpdatedAt).
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RecurringAppendixOccurrenceSortProperty
{
    Template = 1,
    OccurrenceDate,
    FinancialDate,
    State,
    UpdatedAt,
}
