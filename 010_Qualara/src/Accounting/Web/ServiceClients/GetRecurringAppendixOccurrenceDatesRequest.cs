/*
 * Request describing a recurrence through a required StartDate, PeriodKind and DayOfMonthKind.
 * After, DayOfMonth and ExpiryDate are Optional values that callers may omit.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetRecurringAppendixOccurrenceDatesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Optional<System.DateTimeOffset> After { get; set; }
    /// <summary>
    /// This is an Optional int, so it need not accompany DayOfMonthKind, and nothing in this type
    /// checks its range.
    /// </summary>
    public Optional<int> DayOfMonth { get; set; }
    public required RecurringAppendixDayOfMonthKind DayOfMonthKind { get; set; }
    public Optional<System.DateTimeOffset> ExpiryDate { get; set; }
    public required RecurringAppendixPeriodKind PeriodKind { get; set; }
    public required System.DateTimeOffset StartDate { get; set; }
}
